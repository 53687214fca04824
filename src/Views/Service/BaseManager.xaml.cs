/*
 * Partial Avalonia window class holding two public cancellation token sources.
 */
using System.Threading;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.Services;

namespace PU.Views.Service
{
    public partial class BaseManager : Window {
        /// <summary>
        /// Both stay null until some other code assigns them.
        /// </summary>
        public CancellationTokenSource LoadRowsCTS, SaveRowsCTS;
    }
}
