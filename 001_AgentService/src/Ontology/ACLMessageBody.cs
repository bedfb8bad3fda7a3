/*
 * Holds the fields of an ACL message as plain strings on top of the MTS message body, and keeps
 * the content in the base body's keyed store under "content" rather than in a field. Performatives
 * have both a small integer code and a hyphenated name. The static performatives table links the
 * two: GetPerfomativeString turns a code into a name, and GetPerformativeInteger turns a name back
 * into a code. Both constructors add the "content" entry and then call Reset, which clears every
 * field and empties the content. So a new body starts with null fields and "" content. Failures in
 * constructors, Reset and the lookups are rethrown as OntologyException carrying the original
 * exception's text.
 */
using System;
using Schema = AgentService.Ontology.Schema;
using Abs = AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology
{
    /// <summary>
    /// Body of an ACL message.
    /// </summary>
    [Serializable]
    public class ACLMessageBody : Platform.MTS.MessageBody, Interfaces.AgentAction
    {
        #region Reserved Performative Names
        /// <summary>
        /// Each code is the index of its name in the performatives table, so the values must run
        /// from 0 to 21 without gaps. Adding a performative needs a new code, a larger array in
        /// InitPerformative and a matching assignment there.
        /// </summary>
        public static readonly int    ACCEPT_PROPOSAL     = 0;
        public static readonly int    AGREE               = 1;
        public static readonly int    CANCEL              = 2;
        public static readonly int    CFP                 = 3;
        public static readonly int    CONFIRM             = 4;
        public static readonly int    DISCONFIRM          = 5;
        public static readonly int    FAILURE             = 6;
        public static readonly int    INFORM              = 7;
        public static readonly int    INFORM_IF           = 8;
        public static readonly int    INFORM_REF          = 9;
        public static readonly int    NOT_UNDERSTOOD      = 10;
        public static readonly int    PROPOSE             = 11;
        public static readonly int    QUERY_IF            = 12;
        public static readonly int    QUERY_REF           = 13;
        public static readonly int    REFUSE              = 14;
        public static readonly int    REJECT_PROPOSAL     = 15;
        public static readonly int    REQUEST             = 16;
        public static readonly int    REQUEST_WHEN        = 17;
        public static readonly int    REQUEST_WHENEVER    = 18;
        public static readonly int    SUBSCRIBE           = 19;
        public static readonly int    PROXY               = 20;
        public static readonly int    PROPAGATE           = 21;
        /// <summary>
        /// GetPerformativeInteger returns UNKNOWN for a name it cannot match. Passed to
        /// GetPerfomativeString, it falls outside the table and yields "NOT-UNDERSTOOD".
        /// </summary>
        public static readonly int    UNKNOWN             = -1;

        /// <summary>
        /// Static readonly fields are initialized in textual order, so this line must stay below
        /// the codes. Placed above them, InitPerformative would read every code as 0 and write each
        /// name into slot 0, leaving "PROPAGATE" there and every other slot null.
        /// </summary>
        private static readonly string[] performatives = InitPerformative();
        #endregion

        /// <summary>
        /// Every field below is null after Reset until it is set through its property, and no
        /// setter checks or normalizes the value it gets.
        /// </summary>
        private string conversation_id;
        /// <summary>
        /// Holds the performative name, not its code. The int constructor stores a name from the
        /// table, but the setter accepts any string, and a string matching no entry maps to UNKNOWN
        /// in GetPerformativeInteger.
        /// </summary>
        private string performative;
        private string sender;
        private string receivers;
        private string reply_to;
        private string language;
        private string encoding;
        private string ontology;
        private string protocol;
        private string reply_with;
        private string in_reply_to;
        private string reply_by;

        /// <summary>
        /// performative Property
        /// </summary>
        public string Performative
        {
            get { return this.performative; }
            set { this.performative = value; }
        }

        /// <summary>
        /// Sender Property
        /// </summary>
        public string Sender
        {
            get { return this.sender; }
            set { this.sender = value; }
        }

        /// <summary>
        /// Receiver Property
        /// </summary>
        public string Receivers
        {
            get { return this.receivers; }
            set { this.receivers = value; }
        }

        /// <summary>
        /// Reply_to Property
        /// </summary>
        public string Reply_to
        {
            get { return this.reply_to; }
            set { this.reply_to = value; }
        }

        /// <summary>
        /// Language Property
        /// </summary>
        public string Language
        {
            get { return this.language; }
            set { this.language = value; }
        }

        /// <summary>
        /// Encoding Property
        /// </summary>
        public string Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        /// <summary>
        /// Ontology property
        /// </summary>
        public string Ontology
        {
            get { return this.ontology; }
            set { this.ontology = value; }
        }

        /// <summary>
        /// Protocol Property
        /// </summary>
        public string Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        /// <summary>
        /// ConversationId property
        /// </summary>
        public string Conversation_id
        {
            get { return this.conversation_id; }
            set { this.conversation_id = value; }
        }

        /// <summary>
        /// reply_with
        /// </summary>
        public string Reply_with
        {
            get { return this.reply_with; }
            set { this.reply_with = value; }
        }

        /// <summary>
        /// in_reply_to
        /// </summary>
        public string In_reply_to
        {
            get { return this.in_reply_to; }
            set { this.in_reply_to = value; }
        }

        /// <summary>
        /// reply_by
        /// </summary>
        public string Reply_by
        {
            get { return this.reply_by; }
            set { this.reply_by = value; }
        }

        /// <summary>
        /// the content Property
        /// </summary>
        public string Content 
        {
            get
            {
                // The cast throws InvalidCastException if something other than a string was stored
                // under "content"; a null value passes through as null.
                return (string)this["content"];
            }
            set 
            {
                this["content"] = value;
            }
        }



        /// <summary>
        /// Constructor
        /// </summary>
        public ACLMessageBody()
        {
            // Both constructors keep this order: the "content" entry is added before Reset writes
            // to it.
            try
            {
                Add("content", "");
                Reset();
            }
            catch (Exception e)
            {
                // Any failure, including one from the base class's Add, becomes an
                // OntologyException whose message holds the original exception text.
                throw new OntologyException("unable to create an ACLMessageBody: " + e.ToString());
            }
        }

        /// <summary>
        /// Construct an ACLMessageBody instance, and insert into it the 
        /// specified performative
        /// </summary>
        /// <param name="performative">the performative</param>
        public ACLMessageBody(int performative)
        {
            try
            {
                Add("content", "");
                // Reset sets performative to null, so the performative has to be assigned after
                // this call. Swapping the two lines would leave every body built this way without
                // a performative.
                Reset();
                // Stores the name, so INFORM gives "INFORM", which GetPerformativeInteger maps back.
                this.performative = GetPerfomativeString(performative);

            }
            catch (Exception e)
            {
                throw new OntologyException("unable to create an ACLMessageBody: " + e.ToString());
            }
        }


        /// <summary>
        /// Initialize the performative array
        /// with performative values provided by 
        /// FIPA
        /// </summary>
        /// <returns>an array of string whose each element is a performative</returns>
        private static string[] InitPerformative()
        {
            try
            {
                // Sized 22 to hold codes 0 through 21. A code added without enlarging the array
                // throws here, and the catch rethrows it as OntologyException during static
                // initialization of the class.
                string[] supportPerformatives = new string[22];

                // The names use hyphens where the field names use underscores, for example
                // INFORM_IF maps to "INFORM-IF". GetPerformativeInteger compares against these
                // hyphenated forms.
                supportPerformatives[ACLMessageBody.ACCEPT_PROPOSAL] = "ACCEPT-PROPOSAL";
                supportPerformatives[ACLMessageBody.AGREE] = "AGREE";
                supportPerformatives[ACLMessageBody.CANCEL] = "CANCEL";
                supportPerformatives[ACLMessageBody.CFP] = "CFP";
                supportPerformatives[ACLMessageBody.CONFIRM] = "CONFIRM";
                supportPerformatives[ACLMessageBody.DISCONFIRM] = "DISCONFIRM";
                supportPerformatives[ACLMessageBody.FAILURE] = "FAILURE";
                supportPerformatives[ACLMessageBody.INFORM] = "INFORM";
                supportPerformatives[ACLMessageBody.INFORM_IF] = "INFORM-IF";
                supportPerformatives[ACLMessageBody.INFORM_REF] = "INFORM-REF";
                supportPerformatives[ACLMessageBody.NOT_UNDERSTOOD] = "NOT-UNDERSTOOD";
                supportPerformatives[ACLMessageBody.PROPOSE] = "PROPOSE";
                supportPerformatives[ACLMessageBody.QUERY_IF] = "QUERY-IF";
                supportPerformatives[ACLMessageBody.QUERY_REF] = "QUERY-REF";
                supportPerformatives[ACLMessageBody.REFUSE] = "REFUSE";
                supportPerformatives[ACLMessageBody.REJECT_PROPOSAL] = "REJECT-PROPOSAL";
                supportPerformatives[ACLMessageBody.REQUEST] = "REQUEST";
                supportPerformatives[ACLMessageBody.REQUEST_WHEN] = "REQUEST-WHEN";
                supportPerformatives[ACLMessageBody.REQUEST_WHENEVER] = "REQUEST-WHENEVER";
                supportPerformatives[ACLMessageBody.SUBSCRIBE] = "SUBSCRIBE";
                supportPerformatives[ACLMessageBody.PROXY] = "PROXY";
                supportPerformatives[ACLMessageBody.PROPAGATE] = "PROPAGATE";
                return supportPerformatives;

            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }

        /// <summary>
        /// Returns the performative array
        /// </summary>
        /// <returns>an array of strings containing all performative names</returns>
        public string[] GetPerformativeNames()
        {
            // Returns the shared static array itself, so anything a caller writes into it is what
            // later calls to GetPerfomativeString and GetPerformativeInteger see.
            return ACLMessageBody.performatives;
        }

        /// <summary>
        /// Returns a performative string associated to
        /// the index specified.
        /// </summary>
        /// <param name="perf">an integer denoting a performative</param>
        /// <returns>a performative string</returns>
        public static string GetPerfomativeString(int perf)
        {
            try
            {
                // Any code outside 0 to 21, UNKNOWN included, makes this array access throw and
                // lands in the catch below.
                return ACLMessageBody.performatives[perf];
            }
            catch
            {
                // Falls back to "NOT-UNDERSTOOD" instead of failing, so GetPerfomativeString(-1)
                // and GetPerfomativeString(99) both return it.
                return ACLMessageBody.performatives[ACLMessageBody.NOT_UNDERSTOOD];
            }
        }

        /// <summary>
        /// Returns the integer associated to the performative
        /// specified
        /// </summary>
        /// <param name="perf">the performative</param>
        /// <returns>the int associated to performative given, if the
        /// performative is not known returns -1
        /// </returns>
        public static int GetPerformativeInteger(string perf)
        {
            try
            {
                // Upper-casing makes the match ignore case: "inform-ref" becomes "INFORM-REF" and
                // is found at index 9, while "INFORM_REF" with an underscore matches nothing. A
                // null argument fails here and comes out as OntologyException.
                string performative = perf.ToUpper();
                int retVal = 0;
                // Scans the 22 names in order. The index of the first equal entry is the result,
                // which is correct only because each index equals its code constant.
                while (retVal < ACLMessageBody.performatives.Length)
                {
                    if (ACLMessageBody.performatives[retVal].Equals(performative)) return retVal;
                    else retVal++;

                }
                // Reached only after all entries were compared without a match.
                return ACLMessageBody.UNKNOWN;
            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }


        /// <summary>
        /// Resets the ACLMessageBody
        /// </summary>
        public void Reset()
        {
            try
            {
                // Clears every header field. The content is set to "" rather than null, so Content
                // reads empty after a reset.
                this.Conversation_id = null;
                this.encoding = null;
                this.in_reply_to = null;
                this.language = null;
                this.ontology = null;
                this.performative = null;
                this.protocol = null;
                this.receivers = null;
                this.reply_by = null;
                this.reply_to = null;
                this.reply_with = null;
                this.sender = null;
                // Relies on the "content" entry that both constructors add before they call Reset.
                this["content"] = "";
            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }



    }
}
