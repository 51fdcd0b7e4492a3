/*
 * Score record holding name, skill, seed and level, comparable by Level.
 */
using System;

namespace Globoid {
	public class ScoreTuple : IComparable {
		public string Name {get;set;}
		public string Skill {get;set;}
		public int Seed {get;set;}
		public int Level {get;set;}

		public int CompareTo(object obj) {
			if (obj is ScoreTuple)
				return Level - ((ScoreTuple)obj).Level;
			throw new ArgumentException("object is not a ScoreTuple");
		}
	}
}
