using System;
using System.Threading;
using System.Windows.Forms;

namespace UpdateTORNEVEL3
{
    public static class Util
    {
        /// <summary>
        /// ms 동안 기다리며 메시지 루프를 돌린다 (다운로드 이벤트, 메시지박스 처리)
        /// </summary>
        public static void Delay(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
