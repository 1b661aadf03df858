using UnityEngine;

namespace CaltaTix.Legion
{
    /// <summary>
    /// Base of the game's behaviours: gives each the game's one CoreModel.
    /// </summary>
    public abstract class LegionBehaviour : MonoBehaviour
    {
        #region Fields

        private static readonly CoreModel _coreModel = new CoreModel();

        #endregion

        #region Properties

        public CoreModel CoreModel
        {
            get { return _coreModel; }
        }

        #endregion
    }
}
