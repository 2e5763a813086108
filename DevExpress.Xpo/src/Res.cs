using System.Collections.Generic;

namespace DevExpress.Xpo {
	/// <summary>
	/// The ORM's messages by name.
	/// </summary>
	public static class Res {
		private static readonly Dictionary<string, string> messages = new Dictionary<string, string> {
			{ "Metadata_SeveralClassesWithSameName", "Several persistent classes have the full name '{1}'; the one in the '{0}' assembly cannot be told from the other." }
		};
		public static string GetString(string name, params object[] args) {
			return string.Format(messages[name], args);
		}
	}
}
