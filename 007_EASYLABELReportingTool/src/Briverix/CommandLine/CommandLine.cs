/*
 * Turns a raw argument array into Argument records by matching each token against Parameter
 * definitions, and formats the same definitions as help text. A Parameter with HasValue takes the
 * following token as its value.
 */
namespace Briverix.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Parameter
    {
        public Parameter(string name, string description, bool hasValue)
        {
            Name = name;
            Description = description;
            HasValue = hasValue;
        }

        public string Name { get; }
        public string Description { get; }
        public bool HasValue { get; }
    }

    public class Argument
    {
        public Argument(Parameter param, string value)
        {
            Param = param;
            Value = value;
        }

        public Parameter Param { get; }
        public string Value { get; }
    }

    public class CommandLine
    {
		public static IEnumerable<Argument> Parse(string[] args, IEnumerable<Parameter> parameters)
		{
			using (var e = args.AsEnumerable().GetEnumerator())
			{
				while (e.MoveNext())
				{
					var argKey = e.Current;
					var value = "";

					// Matching is by exact, case-sensitive name, and the parameter sequence is
					// enumerated again for every token.
					var param = parameters.FirstOrDefault(p => p.Name == argKey);
					if (param == null)
						throw new Exception("Error: invalid argument " + argKey);

					if (param.HasValue)
					{
						// The next token becomes the value even if it names another parameter, so
						// "-Culture -h" yields Culture with value "-h".
						if (!e.MoveNext())
							throw new Exception("Error: missing argument value for " + argKey);

						value = e.Current;
					}

					yield return new Argument(param, value);
				}
			}
		}
		
		public static string GetHelpMessage(IEnumerable<Parameter> parameters)
		{
			var msg = "Command line arguments:" + Environment.NewLine;
			foreach (var param in parameters)
				msg += string.Format("\t{0,-20} {1}{2}", param.HasValue ? param.Name + " <arg>" : param.Name, param.Description, Environment.NewLine);
			return msg;
		}
	}
}
