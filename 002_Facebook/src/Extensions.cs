/*
 * Tests whether the box colliders of two BaseClass objects overlap, using axis-aligned boxes built
 * from each collider's center and size offset by its transform's world position.
 */
using UnityEngine;

public static class Extensions {
	public static bool Overlaps(this BaseClass c1, BaseClass c2){
		// Rotation and scale are not applied; only the position shifts the collider's local box.
		float x11 = c1.bcc2d.center.x - (c1.bcc2d.size.x / 2) + c1.tc.position.x;
		float y11 = c1.bcc2d.center.y - (c1.bcc2d.size.y / 2) + c1.tc.position.y;
		float x12 = c1.bcc2d.center.x + (c1.bcc2d.size.x / 2) + c1.tc.position.x;
		float y12 = c1.bcc2d.center.y + (c1.bcc2d.size.y / 2) + c1.tc.position.y;
		
		float x21 = c2.bcc2d.center.x - (c2.bcc2d.size.x / 2) + c2.tc.position.x;
		float y21 = c2.bcc2d.center.y - (c2.bcc2d.size.y / 2) + c2.tc.position.y;
		float x22 = c2.bcc2d.center.x + (c2.bcc2d.size.x / 2) + c2.tc.position.x;
		float y22 = c2.bcc2d.center.y + (c2.bcc2d.size.y / 2) + c2.tc.position.y;
		// The comparisons are inclusive, so boxes that only touch count as overlapping: x ranges
		// 0..2 and 2..4 overlap.
		if(x11 <= x22 && x12 >= x21 && y11 <= y22 && y12 >= y21){
			return true;
		}
		return false;
	}	
}
