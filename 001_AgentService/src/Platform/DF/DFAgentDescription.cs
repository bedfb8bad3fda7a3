using System;
using System.Collections.Generic;
using AgentService.Platform.AMS;
using AgentService.Ontology;

namespace AgentService.Platform.DF
{
    /// <summary>
    /// DFAgentDescription is used by an agent as an argument 
    /// of a call to the method, register, while its method, 
    /// deregister, uses the same argument to identify the description
    /// of the agent being deregisterd.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DFAgentDescription
    {
        /// <summary>
        /// The data contract serializer runs no constructor, so any collection missing from the
        /// data stays null instead of empty.
        /// </summary>
        protected AID aid;
        private ServiceDescriptionCollection services;
        private List<string> protocols;
        private OntologyTypeDescriptorCollection ontologies;
        private List<string> languages;


        /// <summary>
        /// Agent id
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public AID Aid 
        {
            get
            {
                return this.aid;
            }
            set
            {
                // A null value is ignored and the old aid is kept, so a description built with an
                // aid cannot lose it through this setter.
                if (value != null)
                {
                    this.aid = value;
                }
            }
        }

        /// <summary>
        /// Set of services this agent provides.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ServiceDescriptionCollection Services
        {
            get
            {
                return this.services;
            }
            set
            {
                // Unlike Aid, null is accepted here, and the collection is shared by reference
                // with the caller.
                this.services = value;
            }
        }

        /// <summary>
        /// Protocols
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<string> Protocols
        {
            get
            {
                return this.protocols;
            }
            set
            {
                this.protocols = value;
            }
        }

        /// <summary>
        ///  Set of ontologies the agent can use to communicate
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public OntologyTypeDescriptorCollection Ontologies
        {
            get
            {
                return this.ontologies;
            }
            set
            {
                this.ontologies = value;
            }
        }


        /// <summary>
        /// Set of languages
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<string> Languages
        {
            get
            {
                return this.languages;
            }
            set
            {
                this.languages = value;
            }
        }



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aid">The AID of the agent</param>
        public DFAgentDescription(AID aid)
        {
            // The public constructor demands an aid; only the internal one may leave it null.
            if (aid == null) throw new ArgumentNullException("AID", "aid can not be null");
            this.aid = aid;
            this.services = new ServiceDescriptionCollection();
            protocols = new List<string>();
            ontologies = new OntologyTypeDescriptorCollection();
            languages = new List<string>();
        }

         /// <summary>
        /// Constructor
        /// </summary>
        internal DFAgentDescription()
        {
            // aid stays null until SetAID completes registration.
            this.aid = null;
            this.services = new ServiceDescriptionCollection();
            protocols = new List<string>();
            ontologies = new OntologyTypeDescriptorCollection();
            languages = new List<string>();
        }


        /// <summary>
        /// This method is used by the Df Manager to correctly complete the registration process.
        /// The AgentID is not availabe when the Df Manager adds a new DFAgentDescription
        /// </summary>
        /// <param name="aid">the agent id</param>
        internal void SetAID(AID aid)
        {
            if (aid == null) throw new ArgumentNullException("AID", "aid can not be null");

            this.aid = aid;
            // Pushes the new aid as owner into every service already present. Services added after
            // this call are not touched here.
            foreach (ServiceDescription item in services)
            {
                item.SetOwner(aid);
            }

        }


    }
}
