using System;
using UnityEngine.InputSystem;

// The player's input actions, as generated from the actions asset.
public class PlayerInput : IDisposable
{
    public readonly DaifuActions Daifu = new DaifuActions();

    public void Enable()
    {
        foreach (InputAction action in Daifu.All) action.Enable();
    }

    public void Dispose()
    {
        foreach (InputAction action in Daifu.All) action.Dispose();
    }

    public class DaifuActions
    {
        // Vector2 values.
        public readonly InputAction Horizontal = new InputAction("Horizontal");
        public readonly InputAction Swap_0 = new InputAction("Swap_0");
        public readonly InputAction StartPos_0 = new InputAction("StartPos_0");
        public readonly InputAction Swap_1 = new InputAction("Swap_1");
        public readonly InputAction StartPos_1 = new InputAction("StartPos_1");
        public readonly InputAction Swap_2 = new InputAction("Swap_2");
        public readonly InputAction StartPos_2 = new InputAction("StartPos_2");
        // Buttons.
        public readonly InputAction Rush = new InputAction("Rush");
        public readonly InputAction Fire = new InputAction("Fire");
        public readonly InputAction Jump = new InputAction("Jump");
        public readonly InputAction Reload = new InputAction("Reload");
        public readonly InputAction Melee = new InputAction("Melee");

        public InputAction[] All => new[] { Horizontal, Swap_0, StartPos_0, Swap_1, StartPos_1, Swap_2, StartPos_2, Rush, Fire, Jump, Reload, Melee };
    }
}
