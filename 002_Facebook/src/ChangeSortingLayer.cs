/*
 * On Start, moves this object's renderer to the given sorting layer and order.
 */
using UnityEngine;
 
public class ChangeSortingLayer : BaseClass
{
		public string layer;
		public int order;

		void Start()
		{
			rc.sortingLayerName = layer;
			rc.sortingOrder = order;
		}
}
