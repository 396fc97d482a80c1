namespace WinPridaraDock
{
	/// <summary>
	/// The ways the launcher icons can be tied together.
	/// </summary>
	public enum DockModel
	{
		/// <summary>
		/// The name text of each value is written to shortcuts.txt and matched when it is read, so
		/// renaming a value breaks saved files.
		/// </summary>
		Rope = 0,
		Balls = 1,
		Donut = 2,
	}
}
