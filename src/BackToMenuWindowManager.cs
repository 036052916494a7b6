/*
 * Overrides the exit window's confirm action to call GameManager's in-game exit instead.
 */
using UnityEngine;

public class BackToMenuWindowManager : ExitWindowManager
{
    public override void ConfirmButtonClick()
    {
        GameManager.Instance.ExitInGame(true);
    }
}
