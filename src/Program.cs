using System;
using System.Windows.Forms;

namespace SSkinSettings
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [MTAThread]
        static void Main()
        {
			// Blocks until the settings form closes; the MTAThread attribute sets the thread
			// model.
			Application.Run(new SSkinForm());
        }
    }
}
