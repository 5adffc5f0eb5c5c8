/*
 * Plain data shapes. LeadTarget is a listed ad awaiting its detail step, Lead a kept seller, and
 * Log a timed message.
 */
using System;

namespace Obsalin.Shared
{
	public class OlxUserImages { }

	public class OlxShowroomAddress { }
}

namespace Obsalin.Shared.Utils
{
	public class LeadTarget
	{
		public string Url { get; set; }
		public string UserId { get; set; }
	}

	public class Lead
	{
		public string Name { get; set; }
		public string Phone { get; set; }
		public string Url { get; set; }
	}

	public class Log
	{
		public DateTime Time { get; set; }
		public string Message { get; set; }
	}
}
