/*
 * Exposes the viewer's text colours, its font size and the player popup flag as reactive
 * properties that are two-way synchronised with the shared viewer setting and the window setting,
 * so edits made in the view write straight through. The font size is held twice: TextFontRealSize
 * mirrors the stored size, and TextFontSize mirrors it as an index into TextFontSizes through
 * Convert and ConvertBack, so a list control can select it. Reset restores both setting objects.
 */
using System.Collections.Generic;
using System.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.WindowManaging;

namespace Cydevex.JukeDoX.Controls.Setting.ViewModels {
  public class ViewSettingViewModel {
    public ViewSettingViewModel(IViewerService viewerService, WindowSetting winset) {
      this.viewerService = viewerService;
      this.JDXColors = viewerService.JDXColors;
      this.setting = viewerService.Setting;
      this.winset = winset;
      this.TextForeColor = this.setting.ToReactivePropertyAsSynchronized(s => s.TextForeColor);
      this.TextBackColor = this.setting.ToReactivePropertyAsSynchronized(s => s.TextBackColor);
      this.TextHighlightColor = this.setting.ToReactivePropertyAsSynchronized(s => s.TextHighlightBackColor);
      this.TextTagColor = this.setting.ToReactivePropertyAsSynchronized(s => s.TextTagColor);
      this.TextFontRealSize = this.setting.ToReactivePropertyAsSynchronized(s => s.TextFontSize);
      // This is chained to TextFontRealSize rather than to the setting, so a change on either side
      // flows setting, then real size, then index, and back.
      this.TextFontSize = this.TextFontRealSize.ToReactivePropertyAsSynchronized(s => s.Value, Convert, ConvertBack);
      this.PlayerPopupEnabled = this.winset.ToReactivePropertyAsSynchronized(s => s.IsPlayerPupupEnabled);
      this.Reset = new ReactiveCommand();
      this.Reset.Subscribe(OnReset);
    }

    /// <summary>
    /// デザイナ用
    /// </summary>
    [System.Obsolete("デザイナ用")]
    public ViewSettingViewModel() {}

    public IReadOnlyList<NamedJDXColor> JDXColors { get; }
    public ReactiveProperty<JDXColor> TextForeColor { get; }
    public ReactiveProperty<JDXColor> TextBackColor { get; }
    public ReactiveProperty<JDXColor> TextHighlightColor { get; }
    public ReactiveProperty<JDXColor> TextTagColor { get; }
    public ReactiveProperty<int> TextFontSize { get; }
    public IList<int> TextFontSizes => viewerService.TextFontSizes;
    public int TextFontSizeMin => viewerService.TextFontSizeMin;
    public int TextFontSizeMax => viewerService.TextFontSizeMax;
    public ReactiveProperty<int> TextFontRealSize { get; }
    public ReactiveProperty<bool> PlayerPopupEnabled { get; }
    public ReactiveCommand Reset { get; }

    private int Convert(int real) {
      var found = this.TextFontSizes.IndexOf(real);

      if(found != -1) {
        return found;
      }

      // Ties keep the earlier entry because the comparison is strict. With sizes 10, 12 and 14 and
      // a real size of 13, 12 wins and index 1 is returned. An empty list gives -1.
      var nearest = this.TextFontSizes.Aggregate(this.TextFontSizes.FirstOrDefault(), (min, e) => (System.Math.Abs(real - e) < System.Math.Abs(real - min)) ? e : min);
      return this.TextFontSizes.IndexOf(nearest);
    }

    private int ConvertBack(int index) {
      // An index of -1, or one past the end of the list, falls back to size 16.
      if(index == -1) {
        return 16;
      }

      if(index >= this.TextFontSizes.Count) {
        return 16;
      }

      return this.TextFontSizes[index];
    }

    private void OnReset() {
      this.setting.Reset();
      this.winset.Reset();
    }

    private readonly IViewerService viewerService;
    private readonly IViewSetting setting;
    private readonly WindowSetting winset;
  }
}
