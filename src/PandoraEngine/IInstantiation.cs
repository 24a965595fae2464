namespace PandoraEngine
{
    /// <summary>
    /// A part that sets itself up in Instantiation once its data is loaded.
    /// </summary>
    public interface IInstantiation
    {
        void Instantiation();
    }
}
