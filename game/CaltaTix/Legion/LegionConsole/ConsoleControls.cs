/*
 * Opens the console on a touch screen with a two-finger upward swipe. Only finger ids 0 and 1
 * count, and each must start in the bottom 20% of the screen. While both are above half height,
 * the canvas group fades in with their average height, and both past 70% opens the console.
 * Lifting or cancelling either tracked finger clears its state and hides the fade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.LegionConsole
{
    public class ConsoleControls : MonoBehaviour
    {
        #region Fields

		[SerializeField]
		private InputField _inputField;
		[SerializeField]
		private CanvasGroup _canvasGroup;
		
		private Console _console;

        private readonly Vector2[] _startPointFinger = new Vector2[2];
        private readonly Vector2[] _finalPointFinger = new Vector2[2];
        private readonly bool[] _isTouchStart = new bool[2];

        #endregion

        #region MonoBehaviour

		private void Awake()
		{
			_console = GetComponent<Console>();
		}

	    private void Update()
	    {
	        HandleTouches();
	    }
        #endregion

        #region Functionality

        private void HandleTouches()
        {
            var touches = Input.touches;

            foreach (var touch in touches)
            {
                // The per-finger arrays have two slots, so higher finger ids are ignored.
                if (touch.fingerId > 1)
                {
                    continue;
                }

                ProcessTouch(touch);
            }
        }


        private void ProcessTouch(Touch touch)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // Screen y grows upward from the bottom; on a 1080-pixel-high screen a touch at y
                // 200 is at about 18.5% and starts tracking.
                var yPercent = touch.position.y * 100 / Screen.height;
                if (yPercent <= 20)
                {
                    _startPointFinger[touch.fingerId] = touch.position;
                    _finalPointFinger[touch.fingerId] = touch.position;
                    _isTouchStart[touch.fingerId] = true;
                }
            }

            if (_isTouchStart[0] && _isTouchStart[1])
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    _finalPointFinger[touch.fingerId] = touch.position;
                    _isTouchStart[touch.fingerId] = true;

                    var yPercentOne = _finalPointFinger[0].y * 100 / Screen.height;
                    var yPercentTwo = _finalPointFinger[1].y * 100 / Screen.height;

                    if (yPercentOne >= 50 && yPercentTwo >= 50)
                    {
                        // Maps 50% to 100% height onto alpha 0 to 1: fingers at 60% and 80% give
                        // ((10 + 30) / 2) / 50 = 0.4.
                        _canvasGroup.alpha = ((yPercentOne - 50 + yPercentTwo - 50) / 2) / 50;
                    }

                    if (yPercentOne >= 70 && yPercentTwo >= 70)
                    {
                        _console.IsConsoleEnabled = true;
                    }
                }
            }

            if (_isTouchStart[touch.fingerId])
            {
                // Either finger ending clears only its own flag, but alpha drops to 0 at once.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    _isTouchStart[touch.fingerId] = false;
                    _canvasGroup.alpha = 0;
                }
            }
        }

		#endregion
    }
}
