/*
 * Runs a sequence of five environment checks and shows their progress and a summary. The
 * constructor fills sd with five gray rows bound to listbox. Button_Click marks the first row
 * waiting, registers Task1 to Task5 with a TaskManger, subscribes Ac_ReceivedInfo to each task and
 * starts the manager. Each ReceivedInfo event fills the row at count, marks the next row waiting
 * and advances count, so rows fill in the order events arrive, whichever task sent them. Handling
 * the last row starts timer, whose second tick swaps Gd1 for Gd2 and writes the summary into tb.
 */
namespace VideoGuard
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using VideoGuider;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Index of the row the next result event fills; starts at 0 and rises by one per event.
        /// </summary>
        private int count = 0;
        private List<DateSet> sd = new List<DateSet>();
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Ticks to skip before the summary appears.
        /// </summary>
        private int timecount = 1;

        public MainWindow()
        {
            this.InitializeComponent();
            // Row order matters: timer_Tick picks each failure message by row index, so row 0
            // pairs with case 0, and so on.
            this.sd.Add(new DateSet("检查驱动并更新或设备占用情况", "Gray", "", "", ""));
            this.sd.Add(new DateSet("检查配置文件及软件版本", "Gray", "", "", ""));
            this.sd.Add(new DateSet("检查服务状态", "Gray", "", "", ""));
            this.sd.Add(new DateSet("检查解码器", "Gray", "", "", ""));
            this.sd.Add(new DateSet("检查显卡驱动", "Gray", "", "", ""));
            this.listbox.ItemsSource = this.sd;
            // Runs on every launch, so the stored version is rewritten each time.
            UpdateSoftBaseInfoToRegist("VideoGuard", 1);
        }

        private void Ac_ReceivedInfo(object sender, ResultEventArgs e)
        {
            // Only Error and Exception set color_2 to Red, which is what timer_Tick counts as a
            // problem; any other Content leaves this row's result fields unchanged but still
            // advances count.
            switch (e.Content)
            {
                case "Seccess":
                    this.sd[this.count].imageurl = "Resource/完成.png";
                    this.sd[this.count].result = "已完成";
                    this.sd[this.count].color_2 = "Green";
                    break;

                case "Normal":
                    this.sd[this.count].imageurl = "Resource/完成.png";
                    this.sd[this.count].result = "正常";
                    this.sd[this.count].color_2 = "Green";
                    break;

                case "Error":
                    this.sd[this.count].imageurl = "Resource/失败.png";
                    this.sd[this.count].result = "失败";
                    this.sd[this.count].color_2 = "Red";
                    break;

                case "Exception":
                    this.sd[this.count].imageurl = "Resource/异常.png";
                    this.sd[this.count].result = "异常";
                    this.sd[this.count].color_2 = "Red";
                    break;
            }
            // Marks the following row, if any, as waiting.
            if (this.count + 1 < this.sd.Count)
            {
                this.sd[this.count + 1].color_1 = "Black";
                this.sd[this.count + 1].imageurl = "Resource/等待.png";
            }
            // Invoke is synchronous, so the count test below still sees the value before count++.
            this.Dispatcher.Invoke(new Action(delegate
            {
                this.listbox.Items.Refresh();
                // The timer starts when the result for the last row is handled.
                if (this.count == this.sd.Count - 1)
                {
                    this.timer.Interval = TimeSpan.FromMilliseconds(1000.0);
                    this.timer.Tick += this.timer_Tick;
                    this.timer.Start();
                }
            }));
            // After the first event count is 1, so the second event fills row 1.
            this.count++;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Example: timecount starts at 1, so tick one sets it to 0 and tick two takes the else
            // branch, about two seconds after the last result.
            if (this.timecount > 0)
            {
                this.timecount--;
            }
            else
            {
                // Stopping first keeps later ticks from rebuilding the summary.
                this.timer.Stop();
                this.Gd1.Visibility = Visibility.Hidden;
                this.Gd2.Visibility = Visibility.Visible;
                int index = 1;
                int problems = 0;
                for (int i = 0; i < this.sd.Count; i++)
                {
                    string str = string.Empty;
                    // index and problems both count "Red" rows. The first match replaces tb.Text
                    // and later ones append, e.g. "1.…\r\n2.…\r\n".
                    if (this.sd[i].color_2 == "Red")
                    {
                        // The message depends only on the row position i, not on which task
                        // reported.
                        switch (i)
                        {
                            case 0:
                                str = "系统未查找到设备或被设备正在被占用";
                                break;

                            case 1:
                                str = "未安装展台软件，或者软件版本不对";
                                break;

                            case 2:
                                str = "软件服务路径不存在";
                                break;

                            case 3:
                                str = "解码器被其他解码器占用";
                                break;

                            case 4:
                                str = "显卡驱动安装不正常";
                                break;

                            case 5:
                                str = "摄像头无法打开，可能被占用";
                                break;
                        }
                        if (index == 1)
                        {
                            this.tb.Text = index.ToString() + "." + str + "\r\n";
                        }
                        else
                        {
                            this.tb.Text = this.tb.Text + index.ToString() + "." + str + "\r\n";
                        }
                        index++;
                        problems++;
                    }
                }
                // With no red rows tb gets the all-clear text instead of a numbered list.
                if (problems == 0)
                {
                    this.tb.Text = "软件环境配置良好，暂未检测到问题";
                }
            }
        }

        private void Window_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left button on the element wired to
            // this handler.
            this.DragMove();
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Switches the visible grid from grid2 to grid1 before the checks run.
            this.grid2.Visibility = Visibility.Hidden;
            this.grid1.Visibility = Visibility.Visible;
            // A new set of tasks and a new manager are created on each click.
            IBHTask task = new Task1();
            IBHTask task2 = new Task2();
            IBHTask task3 = new Task3();
            IBHTask task4 = new Task4();
            IBHTask task5 = new Task5();
            TaskManger manger = new TaskManger();
            manger.AddTask(task);
            manger.AddTask(task2);
            manger.AddTask(task3);
            manger.AddTask(task4);
            manger.AddTask(task5);
            // Row 0 is marked waiting here; later rows are marked by Ac_ReceivedInfo as each
            // result arrives.
            this.sd[0].color_1 = "Black";
            this.sd[0].imageurl = "Resource/等待.png";
            this.listbox.Items.Refresh();
            task.ReceivedInfo += this.Ac_ReceivedInfo;
            task2.ReceivedInfo += this.Ac_ReceivedInfo;
            task3.ReceivedInfo += this.Ac_ReceivedInfo;
            task4.ReceivedInfo += this.Ac_ReceivedInfo;
            task5.ReceivedInfo += this.Ac_ReceivedInfo;
            // Started only once every handler is attached, so no result is missed.
            manger.Start();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Btn_SX_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Opens or creates the per-user key for SoftName and stores Version there; any exception,
        /// such as denied registry access, is swallowed so the caller carries on.
        /// </summary>
        public static void UpdateSoftBaseInfoToRegist(string SoftName, int Version)
        {
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.CreateSubKey(@"SOFTWARE\ALRAVO\" + SoftName);
                // An int is stored as a DWORD under HKCU\SOFTWARE\ALRAVO\<SoftName>.
                key.SetValue("Version", Version);
                // The subkey is closed before the hive root it was opened from.
                key.Close();
                currentUser.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
