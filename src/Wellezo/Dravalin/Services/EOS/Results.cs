/*
 * Result types for the two EOS service calls; each holds a dictionary payload when built for
 * success, or passes an ErrorInfo to the Result base when built for failure.
 */
using System.Collections.Generic;
using Wellezo.Core.Util;

namespace Wellezo.Dravalin.Services.EOS
{
	public class AssignmentsResult : Result<EOSServiceError>
	{
		public AssignmentsResult(Dictionary<string, EOSAssignmentResult> assignments) : base()
		{
			Assignments = assignments;
		}
		
		/// <summary>
		/// Assignments stays null when this constructor is used.
		/// </summary>
		public AssignmentsResult(ErrorInfo<EOSServiceError> error) : base(error)
		{

		}

		public Dictionary<string, EOSAssignmentResult> Assignments { get; private set; }
	}

	public class LogEventsResult : Result<EOSServiceError>
	{
		public LogEventsResult(Dictionary<string, Result<LogEventError>> loggedEvents) : base()
		{
			LoggedEvents = loggedEvents;
		}

		public LogEventsResult(ErrorInfo<EOSServiceError> error) : base(error)
		{

		}

		/// <summary>
		/// Each entry holds its own Result&lt;LogEventError&gt;, so outcomes for single entries are
		/// kept apart from the call-level EOSServiceError.
		/// </summary>
		public Dictionary<string, Result<LogEventError>> LoggedEvents { get; private set; }
	}
}
