/*
 * Turns the Notified event of an IDocumentNotifier into a property holding the latest
 * notification, plus a list of notifications that a timer prunes. Each raised Notification becomes
 * the property's value. A notification whose Text is null, empty or whitespace is not added to the
 * list. Every five minutes, entries older than five minutes are removed on the UI dispatcher.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.WindowManaging;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Cydevex.JukeDoX.ViewModels
{
    class NotificationViewModel
    {
        private readonly IDocumentNotifier notify;


        public ReactiveCollection<Notification> Notifications
        {
            get;
        }

        public ReactiveProperty<Notification> Notification
        {
            get;
        }

        public NotificationViewModel(IDocumentNotifier notify)
        {
            // The event is looked up by its name, "Notified", at run time, so a mismatch shows up
            // when this constructor runs, not when the code compiles.
            this.Notification = Observable
              .FromEventPattern<Notification>(notify, "Notified")
              .Select(ep => ep.EventArgs)
              .ToReactiveProperty();

            // The n?.Text check also keeps a null notification out of the list.
            this.Notifications = Notification
                .Where(n => !string.IsNullOrWhiteSpace(n?.Text))
                .ToReactiveCollection();




            // Pruning runs every five minutes and the age limit is also five minutes, so an entry
            // stays between five and almost ten minutes. For example, one that arrives just after
            // a tick is 4:59 old at the next tick and stays, then goes at the tick after that.
            Observable
                .Interval(TimeSpan.FromMinutes(5))
                .ObserveOnUIDispatcher()
                .Subscribe(l => DeleteOldNotification());
        }



        public NotificationViewModel()
        {

            // No notifier is attached, so values arrive only when Notification is set directly.
            this.Notification = new ReactiveProperty<Notification>();

            this.Notifications = Notification
                .Where(n => !string.IsNullOrWhiteSpace(n?.Text))
                .ToReactiveCollection();




            Observable
                .Interval(TimeSpan.FromMinutes(5))
                .ObserveOnUIDispatcher()
                .Subscribe(l => DeleteOldNotification());
        }


        private void DeleteOldNotification()
        {


            // ToArray takes a snapshot so removing does not change the collection being
            // enumerated. Interval fires on a pool thread, so this runs on the UI dispatcher,
            // where the collection is changed.
            foreach (var oldNote in Notifications
                .Where(n => (DateTime.Now - n.DateTime) > TimeSpan.FromMinutes(5))
                .ToArray())
            {
                Notifications.RemoveOnScheduler(oldNote);
            }
        }

    }
}
