/// <summary>
/// The editor commands that a <see cref="CommandEventArgs" /> carries.
/// </summary>
internal class EditorCommands {}
