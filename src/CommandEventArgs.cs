/*
 * Event data carrying an EditorCommands value, passed to CommandEventHandler delegates and read
 * back through GetCommands.
 */
using System;

internal class CommandEventArgs : EventArgs {
	private EditorCommands commands;

	public CommandEventArgs(EditorCommands commands) {
		this.commands = commands;
	}
	
	public EditorCommands GetCommands() {
		return commands;
	}
}

internal delegate void CommandEventHandler(object sender, CommandEventArgs e);
