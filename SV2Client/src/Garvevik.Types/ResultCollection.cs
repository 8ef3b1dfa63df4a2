using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	/// <summary>
	/// this is a container of results.
	/// Can be used to register multiple results and return these as one.
	/// </summary>
	[ProtoContract]
	public class ResultCollection : IEnumerable<Result>, ICollection<Result>
	{
		private List<Result> results = new List<Result>(); 
		public ResultCollection() {}
		/// <summary>
		/// Elements must not be null, because every query and filter below reads properties of each
		/// one.
		/// </summary>
		public ResultCollection(Result result) : this() {this.results.Add(result);}

		public int Count{get { return results.Count; }}
		public bool IsReadOnly{get { return false; }}
		public void Add(Result result) {this.results.Add(result); }
		public void AddRange(IEnumerable<Result> collection) {this.results.AddRange(collection); }
		public void Clear() {this.results.Clear();}
		/// <summary>
		/// Result does not override Equals, so Contains and Remove match by reference unless a
		/// subclass defines equality.
		/// </summary>
		public bool Contains(Result item) {return this.results.Contains(item);}
		public void CopyTo(Result[] array, int arrayIndex) {this.results.CopyTo(array, arrayIndex);}
		public bool Remove(Result item) {return this.results.Remove(item);}

		/// <summary>
		/// Is there at least one result has value success?
		/// </summary>
		/// <returns>returns false only when the collection has results and all are failures</returns>
		public bool IsSuccessPresent()
		{
			// An empty collection counts as success here. Together with IsCompleteSuccess and
			// IsTotalFailure, which are also true when empty, these methods cannot tell an empty
			// collection apart from a full one.
			if (this.results.Count == 0) return true;
			foreach (var result in this.results)
			{
				if(result.IsSuccess) return true;
			}
			return false;
		}

		/// <summary>
		/// is there at least one result that is not a success?
		/// </summary>
		/// <returns>true when there is at least one failure</returns>
		public bool IsFailurePresent()
		{
			// Always the negation of IsCompleteSuccess, and false when the collection is empty.
			foreach (var result in this.results)
			{
				if (!result.IsSuccess) return true;
			}
			return false;
		}

		/// <summary>
		/// Are all results successful?
		/// </summary>
		/// <returns>True when all results are successful</returns>
		public bool IsCompleteSuccess()
		{
			foreach (var result in this.results)
			{
				if (!result.IsSuccess) return false;
			}
			return true;
		}

		/// <summary>
		/// are all results failures? (also true when there are no results at all)
		/// </summary>
		/// <returns>true when no result is successful</returns>
		public bool IsTotalFailure()
		{
			// True when empty, just as IsCompleteSuccess is.
			foreach (var result in this.results)
			{
				if (result.IsSuccess) return false;
			}
			return true;
		}

		public override string ToString()
		{
			// Empty gives "No result" and all-successful gives "Success". Otherwise entries run
			// together with no separator, e.g. two errors give "0: Error (from Reboot): Error1:
			// Error (from Reboot): Error".
			if (this.results.Count > 0)
			{
				if (this.IsCompleteSuccess()) return "Success";

				var sb = new StringBuilder();
				for (int i = 0; i < this.results.Count; i++)
				{
					sb.AppendFormat("{0}: {1}",i, this.results[i].ToString());
				}
				return sb.ToString();
			}
			return "No result";
		}

		#region Implementation of IEnumerable

		public IEnumerator<Result> GetEnumerator()
		{
			return this.results.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.results.GetEnumerator();
		}
		#endregion

		#region Filtering

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="source">the filter</param>
		/// <returns>A copy of the results collection containing only the filtered entries</returns>
		public ResultCollection Filter(ResultSource source)
		{
			return this.Filter(new List<ResultSource>(){source});
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="source">the filter</param>
		/// <returns>A copy of the results collection containing only the filtered entries</returns>
		public ResultCollection Filter(ICollection<ResultSource> source)
		{
			// The new collection holds the same Result instances; only the list is new.
			var results = new ResultCollection();
			// A null or empty filter selects nothing, whereas the one-list FilterOut with a null
			// filter keeps everything.
			if (source == null || source.Count == 0) return results;			
			foreach (var result in this.results)
			{
				if(source.Contains(result.Source)) results.Add(result);
			}
			return results;
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="sourceFilter">the filter that is applied to the Source parameter</param>
		/// <param name="innerSourceFilter">the filter that is applied to the InnerResult.Source parameter</param>
		/// <returns>A copy of the results collection containing only the filtered entries</returns>
		public ResultCollection Filter(ResultSource sourceFilter, ResultSource innerSourceFilter)
		{
			return this.Filter(new List<ResultSource>(){sourceFilter}, new List<ResultSource>(){innerSourceFilter});
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="sourceFilter">the filter that is applied to the Source parameter</param>
		/// <param name="innerSourceFilter">the filter that is applied to the InnerResult.Source parameter</param>
		/// <returns>A copy of the results collection containing only the filtered entries</returns>
		public ResultCollection Filter(ICollection<ResultSource> sourceFilter, ICollection<ResultSource> innerSourceFilter)
		{
			var results = new ResultCollection();
			// Both lists must be non-empty, and a result without an InnerResult never matches.
			if (sourceFilter == null || sourceFilter.Count == 0 || innerSourceFilter == null || innerSourceFilter.Count == 0) return results;
			foreach (var result in this.results)
			{
				if(sourceFilter.Contains(result.Source) && result.InnerResult!=null && innerSourceFilter.Contains(result.InnerResult.Source)) results.Add(result);
			}
			return results;
		}
		#endregion

		#region Filtering Out

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="filter">the filter</param>
		/// <returns>A copy of the results collection containing all but the filtered entries</returns>
		public ResultCollection FilterOut(ResultSource filter)
		{
			return this.FilterOut(new List<ResultSource>(){filter});
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="filter">the filter</param>
		/// <returns>A copy of the results collection containing all but the filtered entries</returns>
		public ResultCollection FilterOut(ICollection<ResultSource> filter)
		{
			// Holds the same Result instances as this collection.
			var results = new ResultCollection();
			foreach (var result in this.results)
			{
				// A null or empty filter keeps every result.
				if (filter == null || !filter.Contains(result.Source)) results.Add(result);
			}
			return results;
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="sourceFilter">the filter that is applied to the Source parameter</param>
		/// <param name="innerSourceFilter">the filter that is applied to the InnerResult.Source parameter</param>
		/// <returns>A copy of the results collection containing all but the filtered entries</returns>
		public ResultCollection FilterOut(ResultSource sourceFilter, ResultSource innerSourceFilter)
		{
			return this.FilterOut(new List<ResultSource>(){sourceFilter}, new List<ResultSource>(){innerSourceFilter});
		}

		/// <summary>
		/// Returns a subset of the results based teh provided filter
		/// </summary>
		/// <param name="sourceFilter">the filter that is applied to the Source parameter</param>
		/// <param name="innerSourceFilter">the filter that is applied to the InnerResult.Source parameter</param>
		/// <returns>A copy of the results collection containing all but the filtered entries</returns>
		public ResultCollection FilterOut(ICollection<ResultSource> sourceFilter, ICollection<ResultSource> innerSourceFilter)
		{
			var results = new ResultCollection();
			foreach (var result in this.results)
			{
				// For non-null lists this keeps exactly what the two-list Filter drops. A null
				// list on either side, or a missing InnerResult, keeps the result.
				if (sourceFilter == null || !sourceFilter.Contains(result.Source) || 
					innerSourceFilter == null || (result.InnerResult==null || !innerSourceFilter.Contains(result.InnerResult.Source))) results.Add(result);
			}
			return results;
		}
		#endregion
	}

	/// <summary>
	/// helper methods for dealing with result collections
	/// </summary>
	public static class ResultCollectionExtension
	{
		/// <summary>
		/// generated a pretty-print representation of the results.
		/// </summary>
		/// <param name="results">The collection of results</param>
		public static string ToFormattedString(this ResultCollection results)
		{
			var b = new StringBuilder();
			// A null collection throws here, because it is enumerated directly.
			foreach (var result in results)
			{
				b.AppendLine(result.ToString());
			}
			// TrimEnd drops every trailing CR and LF, so there is no final line break, and any
			// line breaks at the end of the last result go too.
			return b.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}
	}
}
