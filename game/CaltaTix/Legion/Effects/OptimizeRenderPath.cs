/*
 * Each frame, reads the game settings and, when the graphics level or the fog-and-forward flag has
 * changed, resets the attached camera's rendering path.
 */
using UnityEngine;

namespace CaltaTix.Legion.Effects
{
    [RequireComponent(typeof(Camera))]
    public class OptimizeRenderPath : LegionBehaviour {
        private Camera _camera;
        /// <summary>
        /// Starts at -1 cast to the enum, so the first Update sees a change unless the settings
        /// level is also -1.
        /// </summary>
        private GraphicsQualityLevel _lastKnownQualityLevel = (GraphicsQualityLevel)(-1);
        private bool _lastKnownUseFogAndForwardRender;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        private void Update()
        {
            var settings = CoreModel.GameSettings;
            var newQualityLevel = settings.GraphicsLevel;
            // A level change or a fog toggle re-applies the path.
            if (newQualityLevel != _lastKnownQualityLevel || settings.UseFogAndForwardRender != _lastKnownUseFogAndForwardRender)
            {
                _lastKnownQualityLevel = newQualityLevel;
                _lastKnownUseFogAndForwardRender = settings.UseFogAndForwardRender;
                // Only the fog flag picks the path; the quality level merely triggers re-applying
                // it.
                _camera.renderingPath = settings.UseFogAndForwardRender ? RenderingPath.UsePlayerSettings : RenderingPath.VertexLit;
            }
        }
    }
}
