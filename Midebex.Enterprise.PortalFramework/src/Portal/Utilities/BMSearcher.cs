namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// Used to do a case-sensitive Boyer-Moore text search (bad character rule). For every
	/// character of the pattern, PatternCharShifts holds one shift a pattern position: 0 where the
	/// pattern has that character, else how far the pattern may move on when that character
	/// mismatches there. A character missing from the table moves the pattern past it.
	/// </summary>
	internal class BMSearcher
	{
		protected BMHashTable PatternCharShifts;
		private int PatternLength;

		/// <summary>
		/// Builds the shift table of the pattern.
		/// </summary>
		public BMSearcher(string Pattern)
		{
			PatternLength = Pattern.Length;
			PatternCharShifts = new BMHashTable();
			foreach (char C in Pattern)
			{
				int[] Shifts = new int[PatternLength];
				for (int i = 0; i < PatternLength; i++)
				{
					int j = i;
					while (j >= 0 && Pattern[j] != C) { j--; }
					Shifts[i] = i - j;
				}
				PatternCharShifts.Add(C, Shifts);
			}
		}

		/// <summary>
		/// Returns the position of the first match at or after StartPos, or -1 if there is none.
		/// </summary>
		public int Search(string Text, int StartPos)
		{
			int Pos = StartPos;
			while (Pos <= Text.Length - PatternLength)
			{
				int i = PatternLength - 1;
				int Shift = 0;
				while (i >= 0)
				{
					int[] Shifts = PatternCharShifts.Get(Text[Pos + i]);
					Shift = (Shifts == null) ? i + 1 : Shifts[i];
					if (Shift != 0) { break; }
					i--;
				}
				if (i < 0) { return Pos; }
				Pos += Shift;
			}
			return -1;
		}
	}
}
