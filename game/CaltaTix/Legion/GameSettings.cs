namespace CaltaTix.Legion
{
    /// <summary>
    /// The player's graphics settings.
    /// </summary>
    public class GameSettings
    {
        public GraphicsQualityLevel GraphicsLevel { get; set; }

        public bool UseFogAndForwardRender { get; set; }
    }
}
