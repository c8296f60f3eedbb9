/*
 * Subscribes to the notifier's Notified event on the UI dispatcher and toggles a notification
 * window. When no NotificationView is open, it creates one and shows it. Otherwise it only clears
 * View and leaves the open window as it is.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Views;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Reactive.Concurrency;
using Reactive.Bindings.Extensions;

namespace Cydevex.JukeDoX.WindowManaging {
  class NotificationManager {
    public NotificationView View { get; private set; }
    private readonly IDocumentNotifier notify;

    public NotificationManager(IDocumentNotifier notify) {
      this.notify = notify;
      // The event is looked up by name at run time, so the notifier needs an event called Notified
      // that carries Notification arguments.
      Observable.FromEventPattern<Notification>(
        notify, "Notified"
        ).
        ObserveOnUIDispatcher().
        Subscribe(ep => OnNotified(ep.EventArgs));
    }

    private void OnNotified(Notification eventArgs) {
      if (IsNoView()) {
        View = new NotificationView();
        View.Show();
      }
      else {
        // This only drops the reference. The window that is already open stays open.
        View = null;
      }
    }

    private bool IsNoView() =>
      !Application.Current.Windows.OfType<NotificationView>().Any()
      ;
  }
}
