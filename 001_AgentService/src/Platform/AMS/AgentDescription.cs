/*
 * Records one agent's identifier, owner, state and persistence flag, exposed as data-contract
 * properties for serialisation. The integer token given at construction guards SetState, which
 * changes the state only when the caller presents the same token.
 */
using System;
using System.Runtime.Serialization;

namespace AgentService.Platform.AMS
{

	[Serializable]
    [DataContract]
	public class AgentDescription 
	{
		protected AID		aid;
        /// <summary>
        /// internal, so code in this assembly can set it directly as well as through IsPersistent.
        /// </summary>
        internal bool       bPersistent;
        private string      ownership;
		protected AgentState state;
        /// <summary>
        /// Serialised but has no accessor; constructors set it and SetState compares against it.
        /// </summary>
        [DataMember]
        protected int       token;


        [DataMember]
        public AID AID
        {
            get { return this.aid; }
            set { this.aid = value; }
        }

        [DataMember]
        public bool IsPersistent
        {
            get { return this.bPersistent; }
            set { this.bPersistent = value; }
        }

        [DataMember]
        public string Ownership
        {
            get { return this.ownership; }
            set { this.ownership = value; }
        }

        [DataMember]
        public AgentState State
        {
            get { return this.state; }
            set { this.state = value; }
        }

		public AgentDescription()
		{
		}

        /// <summary>
        /// Leaves the description non-persistent.
        /// </summary>
        public AgentDescription(AID newAid, string own, AgentState newState, int token)
        {
            this.aid = newAid;
            this.ownership = own;
            this.state = newState;
            this.bPersistent = false;
            this.token = token;
        }

        public AgentDescription(AID newAid, string own, AgentState newState, bool bPersistent, int token)
        {
            this.aid = newAid;
            this.ownership = own;
            this.state = newState;
            this.bPersistent = bPersistent;
            this.token = token;
        }

        /// <summary>
        /// A mismatched token is ignored without error: a description built with token 7 takes the
        /// new state from SetState(s, 7) but keeps its old one after SetState(s, 3). The State
        /// property setter does not check the token.
        /// </summary>
        public void SetState(AgentState state, int token)
        {
            if (this.token == token)
            {
                this.state = state;

            }
        }

    }
}
