// Stand-in for Devart's Oracle value types: the text forms the provider scripts.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Devart.Data.Oracle
{
    /// <summary>
    /// INTERVAL DAY TO SECOND value.
    /// </summary>
    public struct OracleIntervalDS
    {
        private TimeSpan m_value;

        public OracleIntervalDS(TimeSpan value)
        {
            m_value = value;
        }

        /// <summary>
        /// +DD HH:MI:SS.FFFFFF
        /// </summary>
        public override string ToString()
        {
            TimeSpan v = m_value.Duration();
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00} {2:00}:{3:00}:{4:00}.{5:000000}",
                m_value < TimeSpan.Zero ? "-" : "+", v.Days, v.Hours, v.Minutes, v.Seconds, v.Ticks % TimeSpan.TicksPerSecond / 10);
        }
    }

    /// <summary>
    /// DATE value.
    /// </summary>
    public struct OracleDate
    {
        private DateTime m_value;

        public OracleDate(DateTime value)
        {
            m_value = value;
        }

        /// <summary>
        /// The date in an Oracle format: elements YYYY, MM, DD, HH24, MI, SS; other text as it is.
        /// </summary>
        public string ToString(string format)
        {
            DateTime d = m_value;
            return Regex.Replace(format, "YYYY|MM|DD|HH24|MI|SS", m =>
            {
                switch (m.Value)
                {
                    case "YYYY": return d.Year.ToString("0000", CultureInfo.InvariantCulture);
                    case "MM": return d.Month.ToString("00", CultureInfo.InvariantCulture);
                    case "DD": return d.Day.ToString("00", CultureInfo.InvariantCulture);
                    case "HH24": return d.Hour.ToString("00", CultureInfo.InvariantCulture);
                    case "MI": return d.Minute.ToString("00", CultureInfo.InvariantCulture);
                    default: return d.Second.ToString("00", CultureInfo.InvariantCulture);
                }
            });
        }
    }
}
