/*
 * Recomputes AnimationCurve key tangents from per-key tangent modes kept in Keyframe's non-public
 * m_TangentMode int, which KeyframeUtil reads and writes through reflection as packed bits: bit 0
 * is the broken flag, bits 1–2 the left (in) mode and bits 3–4 the right (out) mode.
 * UpdateAllLinearTangents hands each key index to UpdateTangentsFromMode, which gives Linear sides
 * the slope to the neighbouring key and smooths keys that have a Smooth side. GetNew edits a boxed
 * Keyframe so the reflection writes stay in the value it unboxes and returns.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace CurveExtended
{
	//// Contains extension methods for the AnimationCurve class ////
	public static class CurveExtension
	{
        
        /// <summary>
        /// Keys are visited in ascending order; linear slopes depend only on key times and values,
        /// which this pass never changes, so the order does not alter them.
        /// </summary>
        public static void UpdateAllLinearTangents(this AnimationCurve curve){

            for(var i = 0; i < curve.keys.Length; i++){
               UpdateTangentsFromMode(curve, i);
            }
        }
        
        public static void UpdateTangentsFromMode(AnimationCurve curve, int index){
            // An out-of-range index returns without touching the curve.
            if(index < 0 || index >= curve.length)
                return;

            Keyframe key = curve[index];

            if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Linear && index >= 1){
                key.inTangent = CalculateLinearTangent(curve,index,index-1);
                // Keyframe is a struct, so the edited copy must be written back with MoveKey or
                // the curve keeps its old tangent.
                curve.MoveKey(index,key);
            }

            // key still carries the new inTangent, so this second MoveKey keeps both sides; the
            // last key has no right neighbour and keeps its outTangent.
            if (KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Linear && index + 1 < curve.length){
                key.outTangent = CalculateLinearTangent(curve,index, index+1);
                curve.MoveKey(index,key);
            }

            // A Smooth mode on either side smooths the whole key with weight 0, after any linear
            // writes above.
            if(KeyframeUtil.GetKeyTangentMode(key,0) == TangentMode.Smooth ||
                KeyframeUtil.GetKeyTangentMode(key,1) == TangentMode.Smooth)
                curve.SmoothTangents(index,0f);
        }
        
        /// <summary>
        /// Slope in double between two keys: time 2 value 5 against time 1 value 3 gives
        /// (5-3)/(2-1) = 2, and the same slope results toward either neighbour. Equal times divide
        /// by zero and give infinity or NaN.
        /// </summary>
        private static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex){
            return (float)(((double)curve[index].value-(double)curve[toIndex].value)/((double)curve[index].time-(double)curve[toIndex].time));
        }
	}

	public class KeyframeUtil
	{
		// Returns a new keyframe
		public static Keyframe GetNew( float time, float value, TangentMode leftAndRight )
		{
			return GetNew( time, value, leftAndRight, leftAndRight );
		}
		
		public static Keyframe GetNew( float time, float value, TangentMode left, TangentMode right )
		{
			object obj = new Keyframe( time, value );
			// The broken flag is set before each side receives its own mode.
			KeyframeUtil.SetKeyBroken( obj, true );
			KeyframeUtil.SetKeyTangentMode( obj, 0, left );
			KeyframeUtil.SetKeyTangentMode( obj, 1, right );
			Keyframe result = (Keyframe)obj;

			if ( left == TangentMode.Stepped )
				result.inTangent = Mathf.Infinity;
			if ( right == TangentMode.Stepped )
				result.outTangent = Mathf.Infinity;

			return result;
		}

		// Sets the keyframe tangent mode
		public static void SetKeyTangentMode( object keyframe, int leftRight, TangentMode mode )
		{
			// Access internal tangentMode property
			Type typeFromHandle = typeof( Keyframe );
			System.Reflection.FieldInfo fieldInfo = typeFromHandle.GetField( "m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public );
			int num = (int)fieldInfo.GetValue( keyframe );
			if ( leftRight == 0 ) // right=1, left=0
			{
				// -7 is ...1111 1001 in two's complement, clearing bits 1–2 before the mode is
				// shifted in; a mode value of 1 lands as 2.
				num &= -7; // 1111 1001 Mask out the old left tangent mode value
				num |= (int)mode << 1;
			}
			else  // right
			{
				// -25 is ...1110 0111, clearing bits 3–4; a mode value of 1 shifted by 3 lands as
				// 8.
				num &= -25; // 1110 0111 Mask out the old right tangent mode value
				num |= (int)mode << 3;
			}
			fieldInfo.SetValue( keyframe, num);
			// Rereads the packed int just written and logs if the decoded side does not match the
			// requested mode.
			if ( GetKeyTangentMode( num, leftRight ) != mode ) // Detect if it did not work
				Debug.Log( "bug" );
		}

		/// <summary>
		/// Decodes a packed int already read, so callers holding the raw value skip a reflection
		/// lookup.
		/// </summary>
		public static TangentMode GetKeyTangentMode( int tangentMode, int leftRight )
		{
			if ( leftRight == 0)
				return (TangentMode)((tangentMode & 6) >> 1);
			return (TangentMode)((tangentMode & 24) >> 3);
		}

		// Gets a keyframe tangent mode
		public static TangentMode GetKeyTangentMode( Keyframe keyframe, int leftRight )
		{
			// Access internal tangentMode property
			Type typeFromHandle = typeof( Keyframe );
			System.Reflection.FieldInfo fieldInfo = typeFromHandle.GetField( "m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public );
			// The Keyframe argument is boxed for GetValue, so this reads the caller's copy and
			// never changes it.
			int num = (int)fieldInfo.GetValue( keyframe );
			if ( leftRight == 0)
				return (TangentMode)((num & 6) >> 1);
			return (TangentMode)((num & 24) >> 3);
		}

		// Sets the keyframe broken flag
		public static void SetKeyBroken(object keyframe, bool broken )
		{
			// Access internal tangentMode property
			Type typeFromHandle = typeof( Keyframe );
			System.Reflection.FieldInfo fieldInfo = typeFromHandle.GetField( "m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public );
			int num = (int)fieldInfo.GetValue( keyframe );
			if ( broken )
			{
				num |= 1;
			}
			else
			{
				// -2 is ...1111 1110, clearing only bit 0 and leaving both tangent modes intact.
				num &= -2;
			}
			fieldInfo.SetValue(keyframe, num);
		}
	}
}
