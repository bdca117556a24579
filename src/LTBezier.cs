/*
 * Evaluates a cubic Bezier curve stored as power-form coefficients and lets callers sample it by
 * distance travelled. The constructor tabulates cumulative arc lengths at even parameter steps,
 * and point inverts that table so equal input steps cover roughly equal distances.
 */
using UnityEngine;

public class LTBezier
{
	public float length;

    private Vector3 a;
	private Vector3 aa;
	private Vector3 bb;
	private Vector3 cc;

	private float len;

	private float[] arcLengths;

	public LTBezier( Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision ){
		this.a = a;
		this.aa = -a + 3f*(b-c) + d;
		this.bb = 3f*(a+c) - 6f*b; 
		this.cc = 3f*(b-a);
		
		// Number of sample steps: precision 0.25 gives len 4 and five table entries, for t = 0,
		// 0.25, 0.5, 0.75 and 1.
		len = 1f/ precision;
		
		arcLengths = new float[(int)len+1];
		arcLengths[0] = 0;

		Vector3 ov = a;
		Vector3 v;
		float clen = 0.0f; 
		for( int i = 1; i <= len; i++ ) {
			v = bezierPoint( i * precision);
			clen += (ov-v).magnitude;
			arcLengths[i] = clen;
			ov = v;
		}
		
		length = clen;
	}

	private float map( float u ) {
		float targetLength = u * arcLengths[(int)len];
		
		int low = 0, high = (int)len, index = 0;
		while( low < high ) {
			index = low + (high - low) / 2;
			if( arcLengths[index] < targetLength ) {
				low = index+1;
			}
				else {
					high = index;
				}
		}
		
		if( arcLengths[index] > targetLength) {
			index--;
			}
			
		if( index < 0 )
				index = 0;
			
		// Interpolates inside the found segment, then divides by len to turn the fractional step
		// back into a curve parameter.
		return (index + ( targetLength - arcLengths[index] ) / ( arcLengths[index + 1] - arcLengths[index] )) / len;
	}
	
	private Vector3 bezierPoint(float t) {
		return ((aa * t + bb) * t + cc) * t + a;
	}
	
	public Vector3 point( float t ) {
		return bezierPoint( map( t) );
		}
	}
