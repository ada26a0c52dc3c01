namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// Shapes a shape item draws. The core shape items' Module numbers are these values.
	/// </summary>
	public enum TemplateShape
	{
		Rectangle = 0,
		Ellipse = 1,
		RoundedRectangle = 2,
		Line = 3,
		Arrow = 4
	}
}
