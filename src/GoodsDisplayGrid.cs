/*
 * A GoodsGrid subclass that adds only empty Start and Update methods, so it behaves like
 * GoodsGrid.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsDisplayGrid : GoodsGrid
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
