namespace CaltaTix.Legion.LegionConsole
{
    /// <summary>
    /// Base of the console's command classes: Console creates one instance of each concrete
    /// subclass and registers its public static methods marked with Command.
    /// </summary>
    public abstract class Commands
    {
    }
}
