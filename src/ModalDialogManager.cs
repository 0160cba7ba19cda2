/// <summary>
/// A callback type that takes no arguments and returns nothing.
/// </summary>
public delegate void ModalButtonCallback();
