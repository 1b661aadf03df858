namespace CaltaTix.Legion
{
    /// <summary>
    /// Graphics quality levels, from 0 up; OptimizeRenderPath starts from -1, below them all.
    /// </summary>
    public enum GraphicsQualityLevel
    {
        Low,
        Medium,
        High
    }
}
