using UnityEngine;

public class SeamulatorUtilities{
	// Function to find out if given a cartesian coordiante if a given point lies inside a poly.
	public static bool isInsidePoly(Vector2[] points, Transform target){	
		// Uses world x and z, so the polygon lies in the horizontal plane.
		Vector2 testPoint = new Vector2(target.position.x,target.position.z);				
		return isInsidePoly(points, testPoint);
		
	}
	
	// Function to find out if given a cartesian coordiante if a given point lies inside a poly.
	public static bool isInsidePoly(Vector2[] points, Vector2 testPoint){		
		// Ray cast toward +x: an odd number of crossed edges means inside. points must hold at
		// least one point.
		int counter = 0;
		int npol = points.Length;
		
		Vector2 m_i = points[0];
		Vector2 m_j;
		
		for (int i = 1; i <= npol; i++) {
			
			// When i reaches npol it wraps to points[0], closing the polygon.
			m_j = points[i % npol];
			
			// Horizontal edges are skipped, so the division below never has a zero divisor.
			if (testPoint.y > Mathf.Min(m_i.y,m_j.y) &&
				testPoint.y <= Mathf.Max(m_i.y,m_j.y) &&
				testPoint.x <= Mathf.Max(m_i.x,m_j.x) &&
				m_i.y != m_j.y) {
					float xintersecX = (testPoint.y-m_i.y)*(m_j.x-m_i.x)/(m_j.y-m_i.y)+m_i.x;
					if (m_i.x == m_j.x || testPoint.x <= xintersecX)
						counter++;
				}
			
			m_i = m_j;
		}
			
		return !(counter%2==0);
	}
}
