using evleVex.revit;

namespace ViewRenumbering.revitCommands
{
    /// <summary>
    /// The base of this add-in's ribbon commands.
    /// </summary>
    public abstract class revitCommandAbs : EvolveRevitCommand
    {
    }
}
