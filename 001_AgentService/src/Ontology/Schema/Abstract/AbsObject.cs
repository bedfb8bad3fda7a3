namespace AgentService.Ontology.Schema.Abstract
{
    /// <summary>
    /// The abstract object interface.
    /// </summary>
    public interface AbsObject
    {
        string GetTypeName();

        AbsObject GetAbsObject(string name);

        string[] GetNames();
    }
}
