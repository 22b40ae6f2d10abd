// Stands in for the Input System package's API for this project: the callback context that
// PlayerInput hands to the scripts, and the devices it names.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public class InputDevice
    {
    }

    public class Keyboard : InputDevice
    {
    }

    public class Pointer : InputDevice
    {
    }

    public class Mouse : Pointer
    {
    }

    public class Gamepad : InputDevice
    {
    }

    public class InputControl
    {
        public InputDevice device { get; internal set; }
    }

    public class InputAction
    {
        /// <summary>
        /// One phase of an action with its value and the control that caused it.
        /// </summary>
        public struct CallbackContext
        {
            internal InputActionPhase phase;
            internal object value;

            public InputControl control { get; internal set; }

            public bool started => phase == InputActionPhase.Started;

            public bool performed => phase == InputActionPhase.Performed;

            public bool canceled => phase == InputActionPhase.Canceled;

            public T ReadValue<T>() where T : struct => value is T read ? read : default;
        }
    }
}
