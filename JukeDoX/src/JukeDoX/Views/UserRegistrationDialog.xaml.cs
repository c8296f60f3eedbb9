using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Properties;
using System.Windows;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// Shows the remaining trial or that registration is needed, and takes a code request or an
    /// entered code.
    /// </summary>
    public partial class UserRegistrationDialog : Window
    {
        private readonly ActivationService activation;

        /// <param name="canContinue">True within the trial, when closing lets the application go on.</param>
        internal UserRegistrationDialog(ActivationService activation, string text, bool canContinue)
        {
            InitializeComponent();
            this.activation = activation;
            Title = ActivationMessageResource.UserRegCheckCaption;
            message.Text = text;
            close.Content = canContinue ? "試用を続ける" : "終了";
        }

        private void Request_Click(object sender, RoutedEventArgs e)
        {
            var error = activation.RequestCode(mail.Text, mailConfirm.Text);
            if (error != null)
            {
                MessageBox.Show(this, error, ActivationMessageResource.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            var error = activation.Register(mail.Text, mailConfirm.Text, code.Text);
            MessageBox.Show(this, error, ActivationMessageResource.Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
