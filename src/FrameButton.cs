/// <summary>
/// The button that sends its click on; removing it leaves the button shown but dead.
/// </summary>
public class FrameButton : UIButtonMessage
{
}
