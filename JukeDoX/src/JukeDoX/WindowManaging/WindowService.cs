/*
 * Wraps a WindowSetting with two helpers: one shrinks the stored window size to fit the work area,
 * the other closes the main window.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Cydevex.JukeDoX.WindowManaging {
  public class WindowService : IWindowService {
    public WindowService(WindowSetting setting) {
      Setting = setting;
    }

    public WindowSetting Setting { get; }

    /// <summary>
    /// ウィンドウの大きさを修正する(はみ出し対応)
    /// </summary>
    public void FixWindowSize() {
      // WorkArea is the primary screen minus the taskbar. For example, with a work area of
      // 1366x728 and a stored size of 1366x768, the height becomes 728 and the top becomes 0,
      // while the width does not exceed 1366 and stays unchanged with its left position.
      var area = SystemParameters.WorkArea;
      var height = (int)area.Height;
      var width = (int)area.Width;

      // 高さがでかすぎたら、直す
      if (Setting.WindowHeight > height) {
        Setting.WindowHeight = height;
        Setting.WindowTop = 0;
      }
      if (Setting.WindowWidth > width) {
        Setting.WindowWidth = width;
        Setting.WindowLeft = 0;
      }
    }

    public void CloseMainWindow() {
      Application.Current.MainWindow.Close();
    }
  }
}
