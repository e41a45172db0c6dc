using System;
using UnityEngine; //need for Vector Types
using VELRALIX.TrailerParkKingEp2.Model.Domain;

namespace VELRALIX.TrailerParkKingEp2.Model.Services
{
	
	public static class CVectorUtility
	{
		
		public static float CalculateAngleBetween (Vector2 vPointA, Vector2 vPointB)
		{
			//The angle of ObjectB's position relative to ObjectA's position 
			return (float)Math.Atan2( vPointA.y - vPointB.y, vPointA.x - vPointB.x ) - (float)(Math.PI/2);
		}
		
		
		
		// Finds the delta of two angles	
		public static float CalculateAngleDifference (float Angle1, float Angle2)
		{
			// Wraps the difference into [0, 2PI) and then into (-PI, PI]; e.g. 0.1 minus 6.2
			// becomes about 0.18.
			float res = Angle1 - Angle2;
			
			for(; res < 0; res += (float)(2 * Math.PI));
			for(; res >= (float)(2 * Math.PI); res -= (float)(2 * Math.PI));
			
			res = Math.Abs(res);	// Silly rounding errors!
			
			if(res > Math.PI)
				res -= (float)(2 * Math.PI);
			return res;
		}
		

		public static float CalculateDistanceSlow(Vector2 vecPointA, Vector2 vecPointB)
		{
			return (float)Math.Sqrt(Math.Pow(vecPointA.x - vecPointB.x, 2.0) + Math.Pow(vecPointA.y - vecPointB.y, 2.0));
		}   
		
		
		public static double CalculateDistance(Vector2 source, Vector2 target)
		{
			return Math.Sqrt((source.x - target.x) * (source.x - target.x) + (source.y - target.y) * (source.y - target.y));
		}
		
		/// <summary>
		/// Rotates the offset by the origin angle and adds it to the origin; offset x is taken
		/// along the angle plus a quarter turn and offset y along the angle, with y negated.
		/// </summary>
		public static Vector2 CalculateAdjustedPosition(Vector2 vecOriginPosition, float fOriginAngle, Vector2 vecOffsetPosition)
		{
			Vector2 vecXPosition = new Vector2();
			Vector2 vecYPosition = new Vector2();
			Vector2 vecResults = new Vector2();
			
			vecXPosition.x = (float) (Math.Sin(fOriginAngle+(Math.PI/2)) * vecOffsetPosition.x);
			vecXPosition.y = -(float) (Math.Cos(fOriginAngle+(Math.PI/2)) * vecOffsetPosition.x);
			
			vecYPosition.x = (float) (Math.Sin(fOriginAngle) * vecOffsetPosition.y);
			vecYPosition.y = -(float) (Math.Cos(fOriginAngle) * vecOffsetPosition.y);
			
			
			vecResults.x = vecOriginPosition.x + vecXPosition.x + vecYPosition.x;
			vecResults.y = vecOriginPosition.y + vecXPosition.y + vecYPosition.y;
			
			return vecResults;
		}
		
		// http://answers.unity3d.com/questions/466489/collision-detection-of-moving-objects.html
		public static bool BoundingCircle(int x1, int y1, int radius1, int x2, int y2, int radius2)
		{
			Vector2 v1 = new Vector2(x1, y1);
			Vector2 v2 = new Vector2(x2, y2);
			// Strict comparison, so circles that only touch are not counted as colliding.
			if( (v1-v2).magnitude < (radius1+radius2))
			{
				return true;
			}
			return false;
		}
        public static bool BoundingCircle(Vector2 vecPoint1, int iRadius1, Vector2 vecPoint2, int iRadius2)
        {            
            if ((vecPoint1 - vecPoint2).magnitude < (iRadius1 + iRadius2))
			{
				return true;
			}
			return false;
		}
        //A=Line Segment start, B=Line Segment end, P=Point
        public static float DistanceLineSegmentToPoint(Vector2 A, Vector2 B, Vector2 p)
        {
            // Edge out the trivial cases where the the point is closest to one of the ends of the
            // segment rather than a point on the segment itself.
            //  If the angle PBA (i.e., with vertex at B between P and A) is obtuse 
            //  or the angle PAB is obtuse, then the projection is outside of the segment and
            //  the distance is the shortest distance from the point to the line closer to the
            //  obtuse angle. Otherwise the projection is on the segment and the distance is the
            //  perpendicular distance from the point to the containing line.

            // Normalise the line vector
            Vector2 directionVector = B - A;
            // If A equals B the direction is zero, the projection is 0 and the result is the
            // distance from A.
            directionVector.Normalize();

            // Calculate the projection of line AB onto line AP
            float projectionScalar = Vector2.Dot(p, directionVector) - Vector2.Dot(A, directionVector);

            // The closest point
            Vector2 closestPoint;

            if (projectionScalar < 0)
            {
                closestPoint = A;
            }
            else if (projectionScalar > Vector2.Distance(A, B))
            {
                closestPoint = B;
            }
            else
            {
                closestPoint = A + projectionScalar * directionVector;
            }

            // Work out the distance from the closest point to the point
            float distance = Vector2.Distance(closestPoint, p);

            return distance;
        }
        public static bool LineIntersectPoint(Vector2 A, Vector2 B, Vector2 p, float dist)
        {
            float fDistance = DistanceLineSegmentToPoint(A, B, p);

            if (fDistance <= dist)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Truncates the distance toward zero, so 2.9 reports as 2.
        /// </summary>
        public static int LineIntersectPoint(Vector2 A, Vector2 B, Vector2 p)
        {
            float fDistance = DistanceLineSegmentToPoint(A, B, p);

            return (int)fDistance;
        }
		
		/// <summary>
		/// Flips y against a screen height of 720, e.g. y 100 becomes 620.
		/// </summary>
		public static Vector2 CorrectScreenOrigin(Vector2 vecPosition)
		{
            Vector2 vecActorPosition = vecPosition;			
			vecActorPosition.y = 720 - vecPosition.y;
			
			return vecActorPosition;
		}
	}
}
