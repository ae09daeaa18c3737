/*
 * Steps through a sequence of pattern values, holding each for its own duration, timed against
 * Time.timeSinceLevelLoad. PatternInfo pairs the values with their durations, and PatternAnimation
 * tracks the current index and when that step started. A caller runs updatePattern once per frame,
 * then reads IsChange, IsEnd and getNowPattern. Leftover time past a step's end carries into the
 * next step, so timing does not drift.
 */
using UnityEngine;

public class AnimationClass {

	public struct PatternInfo
	{
		/// <summary>
		/// animPattern and animTime are parallel arrays, and animTime[i] is how long animPattern[i]
		/// is held.
		/// </summary>
		public int[] animPattern;
		public float[] animTime;
		public PatternInfo(int[] animPattern, float[] animTime)
		{
			this.animPattern = animPattern;
			this.animTime = animTime;
		}
	}
	
	public class PatternAnimation
	{
		float startTime;
		PatternInfo patternInfo;
		public int patternIndex;
		bool isEnd;
		bool isChange;
		public bool isLoop;
		
		public PatternAnimation(int[] animPattern, float[] animTime)
		{	
			startTime = Time.timeSinceLevelLoad;
			patternInfo = new PatternInfo(animPattern, animTime);
			patternIndex = 0;
			isEnd = false;
			isChange = false;
			isLoop = false;
		}

		public PatternAnimation(int[] animPattern, float[] animTime, bool isLoop)
		{	
			startTime = Time.timeSinceLevelLoad;
			patternInfo = new PatternInfo(animPattern, animTime);
			patternIndex = 0;
			this.isLoop = isLoop;
			isEnd = false;
			isChange = false;
		}

		public PatternAnimation(PatternInfo patternInfo)
		{	
			startTime = Time.timeSinceLevelLoad;
			this.patternInfo = patternInfo;
			patternIndex = 0;
			isEnd = false;
			isChange = false;
			isLoop = false;
		}
		
		public float Timer
		{
			get{return Time.timeSinceLevelLoad - startTime;}
		}
		
		public bool IsEnd
		{
			get{return isEnd;}
		}
		
		public bool IsChange
		{
			get{return isChange;}
		}

		bool IsLoop
		{ 
			get{return isLoop;}
			set{isLoop = value;}
		}
		
		/// <summary>
		/// With isTop false the current step is kept and only its timing restarts.
		/// </summary>
		public void restart(bool isTop = false)
		{	
			if(isTop)
				patternIndex = 0;
				
			isEnd = false;
			isChange = false;
			startTime = Time.timeSinceLevelLoad;
		}
		
		/// <summary>
		/// Backdating the start by overflow makes time already spent past the previous step count
		/// toward the new one.
		/// </summary>
		public void resetStartTime(float overflow = 0.0f)
		{	
			startTime = Time.timeSinceLevelLoad - overflow;
		}
		
		public void resetAll(int[] animPattern, float[] animTime, int patternIndex = 0)
		{	
			startTime = Time.timeSinceLevelLoad;
			patternInfo.animPattern = null;
			patternInfo.animPattern = animPattern;
			patternInfo.animTime = null;
			patternInfo.animTime = animTime;

			// An out-of-range start index falls back to step 0.
			if(patternIndex >= 0 && patternIndex < animPattern.Length)
				this.patternIndex = patternIndex;
			else
				this.patternIndex = 0;
				
			isEnd = false;
			isChange = false;
		}
		
		public void resetAll(PatternInfo info, int patternIndex = 0)
		{
			resetAll(info.animPattern, info.animTime, patternIndex);
		}
		
		/// <summary>
		/// The flags are cleared on every call, so they report only what this call did. For
		/// example, with durations {0.1, 0.1, 0.2}, index 0 and 0.25 elapsed, the overflow is 0.15.
		/// updateIndex then skips to index 2 and carries 0.05.
		/// </summary>
		public void updatePattern()
		{		
			isEnd = false;
			isChange = false;

			if(Time.timeSinceLevelLoad - startTime >= patternInfo.animTime[patternIndex])
			{
				float overflow = Time.timeSinceLevelLoad - startTime - patternInfo.animTime[patternIndex];
				updateIndex(overflow);
				isChange = true;
			}
			
			// Running past the last step clamps to the last step, or wraps to 0 when looping, and
			// flags the end.
			if(patternIndex >= patternInfo.animPattern.Length)
			{				
				patternIndex = patternInfo.animPattern.Length-1;
				if(isLoop)
					patternIndex = 0;
				isEnd = true;
			}
		}
		
		void updateIndex(float overflow)
		{
			float tempValue = overflow;
			
			patternIndex++;
			// The check and the break stop animTime from being read past its end while several
			// steps are skipped.
			if(patternIndex < patternInfo.animPattern.Length) 
			while(tempValue >= patternInfo.animTime[patternIndex])
			{
				tempValue -= patternInfo.animTime[patternIndex];
				patternIndex++;
				if(patternIndex >= patternInfo.animPattern.Length) break;
			}
			
			resetStartTime(tempValue);
		}
		
		
		public int getNowPattern()
		{
			return patternInfo.animPattern[patternIndex];
		}
		
		public int getTopPattern()
		{
			int pattern = 0;
			
			pattern = patternInfo.animPattern[0];
			return pattern;
		}
		
		public int getLastPattern()
		{
			int pattern = 0;
			
			pattern = patternInfo.animPattern[patternInfo.animPattern.Length-1];
			return pattern;
		}
		
	}
}
