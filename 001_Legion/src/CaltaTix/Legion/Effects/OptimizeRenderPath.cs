using UnityEngine;

namespace CaltaTix.Legion.Effects
{
    [RequireComponent(typeof(Camera))]
    public class OptimizeRenderPath : LegionBehaviour {
        private Camera _camera;
        /// <summary>
        /// Starts at -1 so the first Update sees a change from any non-negative level.
        /// </summary>
        private GraphicsQualityLevel _lastKnownQualityLevel = (GraphicsQualityLevel)(-1);

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        private void Update()
        {
            var settings = CoreModel.GameSettings;
            var newQualityLevel = settings.GraphicsLevel;
            // Only a level change re-applies the path; toggling fog alone keeps the current one.
            if (newQualityLevel != _lastKnownQualityLevel)
            {
                _lastKnownQualityLevel = newQualityLevel;
                _camera.renderingPath = settings.UseFogAndForwardRender ? RenderingPath.UsePlayerSettings : RenderingPath.VertexLit;
            }
        }
    }
}
