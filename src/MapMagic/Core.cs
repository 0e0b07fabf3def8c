/*
 * Declares the contracts for MapMagic terrain: chunks that are created, moved and removed by
 * coordinate, factories with construct and deconstruct hooks, and a generator host that clears
 * results, generates and lists results and transforms. It also declares a five-argument void
 * delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MapMagic
{
	public interface IChunk
	{
		Coord coord { get; set; }

		int hash { get; set; }

		bool pinned { get; set; }

		void OnCreate(object parent = null);

		void OnMove(Coord oldCoord, Coord newCoord);

		void OnRemove();
	}

	public interface IFactory
	{
		void OnConstruct();

		void OnDeconstruct();
	}

	public interface IMapMagic
	{
		void ClearResults();

		void ClearResults(Generator gen);

		void ClearResults(Generator[] gens);

		void Generate(bool force = false);

		bool IsWorking { get; }

		bool IsGeneratorReady(Generator gen);

		Chunk.Results ClosestResults(Vector3 camPos);

		IEnumerable<Chunk.Results> Results();

		IEnumerable<Transform> Transforms();

		GameObject gameObject { get; }
	}

	/// <summary>
	/// Inside this namespace, a five-argument Action resolves to this delegate rather than to the
	/// one in System.
	/// </summary>
	public delegate void Action<T1, T2, T3, T4, T5>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
}
