/*
 * Culls a console list entry that has scrolled out of view. Its graphics and layout group are
 * switched off, and a LayoutElement holds its last height so the list keeps its spacing while
 * drawing less. The entry's parent must be the scroll content and its grandparent the scroll view.
 * Visibility is recomputed each frame, and graphics change only when it flips.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.LegionConsole
{
	public class ScrollElementOptimization : MonoBehaviour 
	{
        #region Fields

		private Graphic[] _graphics;
		private bool _isVisible;
		/// <summary>
		/// Starts true while _isVisible starts false, so an entry that is off-screen on its first
		/// measured frame is hidden at once.
		/// </summary>
		private bool _isVisibleTrigger = true;
		private RectTransform _rectTransform;
		private RectTransform _scrollViewTransform;
		private RectTransform _contentTransform;
		private VerticalLayoutGroup _layoutGroup;
		private LayoutElement _layoutElement;
		private Toggle _toggle;

        #endregion

        #region MonoBehaviour

		private void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			if (_rectTransform != null)
			{
				_scrollViewTransform = (RectTransform)_rectTransform.parent.parent;
				_contentTransform = (RectTransform)_rectTransform.parent;
			}

			_layoutGroup = GetComponent<VerticalLayoutGroup>();
			_layoutElement = GetComponent<LayoutElement>();
			_toggle = GetComponent<Toggle>();
			_graphics = GetComponentsInChildren<Graphic>(true);
		}

		private void Update()
		{
            if (_rectTransform != null)
            {
                // A height of 0 or less means layout has not sized the entry yet, so visibility is
                // not judged.
                if (_rectTransform.sizeDelta.y <= 0)
                {
                    return;
                }
            }

		    RecalculateVisible();

			if (_isVisible != _isVisibleTrigger)
			{
				OnVisibleChanged(_isVisible);
				_isVisibleTrigger = _isVisible;
			}

            // Runs after OnVisibleChanged so the checkmark, switched back on with every other
            // graphic, stays hidden for an unchecked toggle.
            if (_toggle != null && _toggle.graphic != null)
            {
                _toggle.graphic.enabled = _toggle.isOn;
            }
		}
		#endregion

		#region Functionality

		private void RecalculateVisible()
		{
			if (_scrollViewTransform != null && _rectTransform != null && _contentTransform != null)
			{
				var topVisibleLine = _scrollViewTransform.anchoredPosition.y;
				// The bottom edge is lowered by the entry's own height as a margin: a view at y 0
				// with height 400 and an entry 30 high give the band 0 to -430; content at 500 and
				// entry at -480 give top 20 and bottom -10, so it counts as visible.
				var bottomVisibleLine = _scrollViewTransform.anchoredPosition.y - _scrollViewTransform.rect.height - _rectTransform.sizeDelta.y;
				var topCurrentLine = _contentTransform.anchoredPosition.y + _rectTransform.anchoredPosition.y;
				var bottomCurrentLine = _contentTransform.anchoredPosition.y + _rectTransform.anchoredPosition.y - _rectTransform.sizeDelta.y;

				_isVisible = bottomCurrentLine < topVisibleLine && topCurrentLine > bottomVisibleLine;
			}
		}

		private void OnVisibleChanged(bool isVisible)
		{
		    if (_graphics == null)
		    {
		        return;
		    }

		    foreach (var graphic in _graphics)
		    {
		        if (isVisible)
		        {
		            if (graphic != null)
		            {
		                graphic.enabled = true;
		            }

		            if (_layoutGroup != null)
		            {
		                _layoutGroup.enabled = true;
		            }

		            if (_layoutElement != null)
		            {
		                _layoutElement.enabled = false;
		            }
		        }
		        else
		        {
		            // Hiding needs a LayoutElement to hold the height; without one the entry stays
		            // drawn.
		            if (_layoutElement != null)
		            {
		                if (_rectTransform != null)
		                {
		                    _layoutElement.preferredHeight = _rectTransform.sizeDelta.y;
		                }

		                if (graphic != null)
		                {
		                    graphic.enabled = false;
		                }

		                if (_layoutGroup != null)
		                {
		                    _layoutGroup.enabled = false;
		                }

		                _layoutElement.enabled = true;
		            }
		        }
		    }
		}

		#endregion
	}
}
