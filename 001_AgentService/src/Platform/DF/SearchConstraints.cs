/*
 * Holds the limits of a directory search (search method, depth and maximum number of results),
 * which are checked only in the constructor.
 */
using System;
using System.Runtime.Serialization;
using AgentService.Platform.AMS;

namespace AgentService.Platform.DF
{
	/// <summary>
	/// Object to constraint the search
	/// </summary>
	[Serializable()]
	[DataContract()]
	public class SearchConstraints
	{
		/// <summary>
		/// Serves as the lower bound for maxResult in the constructor.
		/// </summary>
		public static readonly int NoLimitResults=0;

		private SearchMethod searchMethod;
		private int maxDepth;
		private int maxResults;

		/// <summary> Method </summary>
		[DataMember()]
		public SearchMethod Method
		{
			get{return this.searchMethod;}
			set{this.searchMethod=value;}
		}
		
		/// <summary> Depth </summary>
		[DataMember()]
		public int MaxDepth
		{
			get{return this.maxDepth;}
			set{this.maxDepth=value;}
		}

		/// <summary> Max number of results </summary>
		[DataMember()]
		public int MaxResults
		{
			get{return this.maxResults;}
			set{this.maxResults=value;}
		} 
		
		public SearchConstraints(int depth, int maxResult, SearchMethod sm) 
		{
			if (depth < 0)
				throw new ArgumentException("Depth of Search cannot be  negative", "depth");
			
			if (maxResult < NoLimitResults)
				throw new ArgumentException("Max result cannot be negative", "maxResults");

			this.maxResults=maxResult;
			this.searchMethod=sm;
			// SamePlatform forces depth 0 whatever was passed, so depth 3 becomes 0, though the
			// negative-depth check above still runs first. The property setters skip all of these
			// checks.
			if(this.searchMethod==SearchMethod.SamePlatform)
				this.maxDepth=0;
			else
				this.maxDepth=depth;
		}	
	}
}
