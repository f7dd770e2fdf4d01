/*
 * Contract for heap elements that compare to their own type and keep a settable HeapIndex.
 */
using System;

namespace TelneMex.BattleMedal
{
	public interface IHeapItem<T> : IComparable<T>
	{
		int HeapIndex
		{
			get;
			set;
		}

	}

}
