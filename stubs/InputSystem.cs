// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions whose values the host sets by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static readonly List<InputAction> live = new List<InputAction>();
        public readonly string name;
        Vector2 value;
        bool enabled;
        public event Action<CallbackContext> started, canceled;

        public InputAction(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public void Enable() => enabled = true;

        public void Dispose()
        {
            enabled = false;
            live.Remove(this);
        }

        // A button reads as its x.
        public TValue ReadValue<TValue>() where TValue : struct =>
            !enabled ? default : value is TValue v ? v : (TValue)(object)value.x;

        // Sets every enabled action of that name: started fires as the value leaves zero, canceled as it returns.
        // Returns whether there was one.
        public static bool Set(string name, Vector2 value)
        {
            List<InputAction> actions = live.Where(a => a.name == name && a.enabled).ToList();
            foreach (InputAction a in actions)
            {
                bool was = a.value != Vector2.zero;
                a.value = value;
                if (!was && value != Vector2.zero) a.started?.Invoke(default);
                else if (was && value == Vector2.zero) a.canceled?.Invoke(default);
            }
            return actions.Count > 0;
        }

        public struct CallbackContext { }
    }
}
