/*
 * Turns a period name and an offset 第几 into a Min-Max range around Now. 第几 0 picks the current
 * period, and negative values step back. Unknown names give null.
 */
using System;

namespace 数据库
{
	public class 时间段
	{
		public enum 时间段枚举
		{
			全部,
			今天,
			昨天,
			近日,
			本周,
			近一周,
			本月,
			本季,
			本年,
		}

		public DateTime Min, Max;

		public bool IsAll => (Min == DateTime.MinValue && Max == DateTime.MaxValue);
		
		public static 时间段 FromString(DateTime Now, string 时间段名称, int  第几)
        {
			if (!Enum.TryParse<时间段枚举>(时间段名称,out 时间段枚举 s))
            {
				return null;
            }

			return From时间段枚举(Now, s, 第几);
        }

		public static 时间段 From时间段枚举(DateTime Now, 时间段.时间段枚举 时间段, int 第几)
		{
			var r = new 时间段();
			if (时间段 == 时间段枚举.全部)
			{
				r.Min = DateTime.MinValue;
				r.Max = DateTime.MaxValue;
				return r;
			}

			var ds = Now.Date;

			switch (时间段)
			{
				case 时间段枚举.今天:
					r.Min = ds.AddDays(第几);
					r.Max = r.Min.AddDays(1);
					break;
				case 时间段枚举.昨天:
					r.Min = ds.AddDays((第几 - 1));
					r.Max = r.Min.AddDays(1);
					break;
				case 时间段枚举.近日:
					// Based on Now, not midnight: with 第几 0 the range is the 24 hours before Now.
					r.Min = Now.AddDays(第几 - 1);
					r.Max = r.Min.AddDays(1);
					break;
				case 时间段枚举.本周:

					// Counts days since Monday: Sunday (0) gives 6 and Wednesday (3) gives 2, so
					// 本周 is this week's Monday.
					var 本周 = ds.AddDays(-(((int)ds.DayOfWeek + 6) % 7));
					r.Min = 本周.AddDays(第几 * 7);
					r.Max = r.Min.AddDays(7);
					break;
				case 时间段枚举.近一周:

					// With 第几 0 this is the seven days ending with today: Min is six days back and
					// Max is tomorrow.
					r.Min = ds.AddDays(第几 * 7 - 6);
					r.Max = r.Min.AddDays(7);
					break;

				case 时间段枚举.本月:
				case 时间段枚举.本季:
				case 时间段枚举.本年:
					var 本月 = ds.AddDays(1 - ds.Day);
					if (时间段 == 时间段枚举.本月)
					{
						r.Min = 本月.AddMonths(第几);
						r.Max = r.Min.AddMonths(1);
					}
					else if (时间段 == 时间段枚举.本季)
					{
						// For May, (5-1)%3 is 1, which steps back to April 1.
						var 本季 = 本月.AddMonths(-((ds.Month - 1) % 3));
						r.Min = 本季.AddMonths(第几 * 3);
						r.Max = r.Min.AddMonths(3);
					}
					else if (时间段 == 时间段枚举.本年)
					{
						var 本年 = 本月.AddMonths(1 - 本月.Month);
						r.Min = 本年.AddYears(第几);
						r.Max = r.Min.AddYears(1);
					}

					break;
			}

			return r;
		}
	}
}
