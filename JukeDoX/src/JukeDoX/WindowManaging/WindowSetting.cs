using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.WindowManaging {
  /// <summary>
  /// ウィンドウ設定用
  /// </summary>
  [Serializable]
  public class WindowSetting : INotifyPropertyChanged {
    #region メンバー変数
    private int _WindowLeft;
    private int _WindowTop;

    private int _WindowWidth;
    private int _WindowHeight;

    private bool _AlwaysShowMenu;
    private bool _ShowLeft;
    private bool _ShowRight;
    private bool _ShowTag;
    private bool _ShowPlayer;
    private bool _IsPlayerPopupEnabled;
    #endregion

    /// <summary>
    /// Left and top keep their default of 0. All panels are shown and the menu is hidden.
    /// </summary>
    public WindowSetting() {
      _WindowWidth = 1366;
      _WindowHeight = 768;

      _AlwaysShowMenu = false;

      _ShowLeft = true;
      _ShowPlayer = true;
      _ShowRight = true;
      _ShowTag = true;
      _IsPlayerPopupEnabled = true;
    }

    /// <summary>
    /// ウィンドウの左位置
    /// </summary>
    public int WindowLeft {
      get { return _WindowLeft; }
      set { SetField(ref _WindowLeft, value); }
    }

    /// <summary>
    /// ウィンドウの上位置
    /// </summary>
    public int WindowTop {
      get { return _WindowTop; }
      set { SetField(ref _WindowTop, value); }
    }

    /// <summary>
    /// ウィンドウの幅
    /// </summary>
    public int WindowWidth {
      get { return _WindowWidth; }
      set { SetField(ref _WindowWidth, value); }
    }

    /// <summary>
    /// ウィンドウの高さ
    /// </summary>
    public int WindowHeight {
      get { return _WindowHeight; }
      set { SetField(ref _WindowHeight, value); }
    }

    /// <summary>
    /// メニューを常に表示するかどうか
    /// </summary>
    public bool AlwaysShowMenu {
      get { return _AlwaysShowMenu; }
      set { SetField(ref _AlwaysShowMenu, value); }
    }

    /// <summary>
    /// 左のレイアウトを表示するかどうか
    /// </summary>
    public bool ShowLeft {
      get { return _ShowLeft; }
      set { SetField(ref _ShowLeft, value); }
    }

    /// <summary>
    /// 右のレイアウトを表示するかどうか
    /// </summary>
    public bool ShowRight {
      get { return _ShowRight; }
      set { SetField(ref _ShowRight, value); }
    }

    /// <summary>
    /// タグを表示するかどうか
    /// </summary>
    public bool ShowTag {
      get { return _ShowTag; }
      set { SetField(ref _ShowTag, value); }
    }

    /// <summary>
    /// プレイヤーを表示するかどうか
    /// </summary>
    public bool ShowPlayer {
      get { return _ShowPlayer; }
      set { SetField(ref _ShowPlayer, value); }
    }

    /// <summary>
    /// The change notification carries this property's name, IsPlayerPupupEnabled, not the field's
    /// name.
    /// </summary>
    public bool IsPlayerPupupEnabled {
      get { return _IsPlayerPopupEnabled; }
      set { SetField(ref _IsPlayerPopupEnabled, value); }
    }

    /// <summary>
    /// デフォルトの状態に戻す関数
    /// </summary>
    public void Reset() {
      // Only these two flags are restored. Position, size and panel visibility keep their values.
      // Going through the setters raises PropertyChanged for each value that actually changes.
      AlwaysShowMenu = false;
      IsPlayerPupupEnabled = true;
    }

    #region
    /// <summary>
    /// field: puts NonSerialized on the delegate field behind the event, so subscribers are not
    /// serialized with the settings.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills name with the calling property. Setting WindowTop to 0 when it is
    /// already 0 returns false and raises no event.
    /// </summary>
    protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "") {
      if (EqualityComparer<T>.Default.Equals(field, value)) { return false; }
      field = value;
      RaisePropertyChanged(name);
      return true;
    }

    protected virtual void RaisePropertyChanged([CallerMemberName] string name = "") {
      // With no subscribers, nothing is raised.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    #endregion
  }
}
