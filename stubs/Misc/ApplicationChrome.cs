// Stand-in for the ApplicationChrome plug-in (Android status/navigation bar control): holds the bar states it is given; there are no bars to show.
public static class ApplicationChrome
{
	public enum States
	{
		Unknown,
		Visible,
		VisibleOverContent,
		TranslucentOverContent,
		Hidden
	}

	private static States navigationBar = States.Visible;

	private static States statusBar = States.Visible;

	public static States navigationBarState
	{
		get
		{
			return navigationBar;
		}
		set
		{
			navigationBar = value;
		}
	}

	public static States statusBarState
	{
		get
		{
			return statusBar;
		}
		set
		{
			statusBar = value;
		}
	}
}
