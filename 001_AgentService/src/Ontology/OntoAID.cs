/*
 * Adapts an AID to the ontology Concept interface, turning plain AIDs into OntoAIDs along with
 * their addresses and resolvers.
 */
using System;
using System.Collections.Generic;
using AgentService.Platform.AMS;

namespace AgentService.Ontology
{
    public class OntoAID : AID, AgentService.Ontology.Interfaces.Concept
    {
        public OntoAID() :
            base()
        {

        }

        public OntoAID(String name) :
            base(name, "")
        {
        }
        public static OntoAID Wrap(AID id)
        {
            try
            {
                OntoAID o = null;
                // A null id gives null, and an id that is already an OntoAID is returned as it is,
                // not copied.
                if (id != null)
                {
                    if (id is OntoAID)
                        o = (OntoAID)id;
                    else
                    {
                        o = new OntoAID(id.Name);
                        foreach (string s in id.Addresses) 
                            o.Addresses.Add(s);
                        // Each resolver goes through AddResolvers, which calls Wrap on it, so the
                        // whole resolver chain becomes OntoAIDs.
                        System.Collections.IEnumerator it = id.Resolvers.GetEnumerator();
                        while (it.MoveNext())
                            o.AddResolvers((AID)it.Current);
                    }
                }
                return o;
            }
            catch (Exception e)
            {
                // Any failure, including one from a nested resolver, is rethrown as an
                // OntologyException carrying the original text.
                throw new OntologyException(e.ToString());
            }
        }

        public void AddResolvers(AID aid)
        {
            try
            {
                this.Resolvers.Add(OntoAID.Wrap(aid));
            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }
    }
}
