namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Function for decrypting / encrypting blobs of data.
    /// </summary>
    /// <remarks>
    /// The first argument will be set to true if plaintext data should
    /// be encrypted before saving it to the cloud, and to false when
    /// decrypting data downloaded from the cloud.
    /// </remarks>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

	/// <summary>
	/// Implemented by game code to receive the outcomes of cloud-save loads, conflicts and saves,
	/// each for a numbered slot.
	/// </summary>
	public interface OnStateLoadedListener
	{
		// Called when a cloud save state has been loaded. False if error.
		void OnStateLoaded(bool success, int slot, byte[] data);
		
		// Called upon state conflict. Return the resolved version of this state to save.
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		
		// Called after updated state has been successfully pushed up to the server.
		void OnStateSaved(bool success, int slot);
	}
}
