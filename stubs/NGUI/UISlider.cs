// Stand-in for NGUI (UISlider): a progress bar the player can drag; holds the same value state.
public class UISlider : UIProgressBar
{
}
