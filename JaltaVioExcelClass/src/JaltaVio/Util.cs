using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace JaltaVio
{
    /// <summary>
    /// 보고서와 dbconn 이 함께 쓰는 변환, 파일, 메시지 도우미
    /// </summary>
    static class Util
    {
        /// <summary>
        /// DataRow 글자 → 숫자. 비었거나 숫자가 아니면 0, 음수와 소수는 그대로, 천 단위 쉼표는 허용.
        /// </summary>
        public static double ConStrToNum(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static double ConStrToDou(string s)
        {
            return ConStrToNum(s);
        }

        /// <summary>
        /// 금액 표시: 천 단위 쉼표, 소수 없음
        /// </summary>
        public static string ConDouToStr(double d)
        {
            return d.ToString("#,##0", CultureInfo.InvariantCulture);
        }

        public static string ConDouToStr(string s)
        {
            return ConDouToStr(ConStrToDou(s));
        }

        public static void FileCopy(string src, string dst)
        {
            File.Copy(src, dst, true);
        }

        public static void InfoMsg(string title, string msg)
        {
            MessageBox.Show(msg, title);
        }

        /// <summary>
        /// 전날, yyyy-MM-dd
        /// </summary>
        public static string Yesterday(string date)
        {
            return Convert.ToDateTime(date).AddDays(-1).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// ini 파일의 [section] key= 값. 키나 파일이 없으면 def, size 는 GetPrivateProfileString 처럼 길이를 제한한다.
        /// </summary>
        public static string read_ini(string section, string key, string def, int size, string path)
        {
            string value = def;
            if (File.Exists(path))
            {
                string current = "";
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        current = line.Substring(1, line.Length - 2).Trim();
                    else if (line.Contains("=") && current.Equals(section, StringComparison.OrdinalIgnoreCase)
                        && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        value = line.Substring(line.IndexOf('=') + 1).Trim();
                        break;
                    }
                }
            }
            return value.Length < size ? value : value.Substring(0, Math.Max(size - 1, 0));
        }

        // yyyyMMdd, yyyy-MM-dd, 또는 이미 한글로 적힌 날짜의 숫자들
        static DateTime ParseDigits(string date)
        {
            string d = new string(date.Where(char.IsDigit).ToArray());
            return DateTime.ParseExact(d.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "20240125" 또는 "2024-01-25" → "2024년 01월 25일"
        /// </summary>
        public static string ConvertToKoreanDate(string date)
        {
            return ParseDigits(date).ToString("yyyy년 MM월 dd일", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 지급일: 주어진 날짜의 한 달 뒤, 한글 날짜로
        /// </summary>
        public static string ConvertToKoreanDate_NextMonth(string date)
        {
            return ConvertToKoreanDate(ParseDigits(date).AddMonths(1).ToString("yyyyMMdd"));
        }

        /// <summary>
        /// 날짜 글자 → 표시용 yyyy.MM.dd
        /// </summary>
        public static string ConvertToCustomFormat(string date)
        {
            return ParseDigits(date).ToString("yyyy.MM.dd", CultureInfo.InvariantCulture);
        }
    }
}
