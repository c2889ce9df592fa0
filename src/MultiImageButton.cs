using UnityEngine.UI;

/// <summary>
/// A button whose images all follow its interactable state.
/// </summary>
public class MultiImageButton : Button
{
}
