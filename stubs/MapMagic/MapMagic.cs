/*
 * Stand-in for the MapMagic terrain asset (not its code): the three types that src/MapMagic/Core.cs
 * names in its contracts. No script calls a member of them.
 */
namespace MapMagic
{
	public struct Coord { }

	public class Generator { }

	public class Chunk
	{
		public class Results { }
	}
}
