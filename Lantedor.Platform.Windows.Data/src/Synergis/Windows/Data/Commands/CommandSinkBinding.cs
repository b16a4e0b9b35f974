using System;
using System.Windows;
using System.Windows.Input;
using Lantedor.Sentinel.WPF.Utilities;

namespace Lantedor.Synergis.Windows.Data.Commands
{
    /// <summary>
    /// A command binding that can hand its command to an <see cref="ICommandSink"/> (a view's model view) instead
    /// of handlers of the view. Without a sink it works as a plain <see cref="CommandBinding"/>. Setting the
    /// attached <c>CommandSink</c> property on an element gives that sink to every such binding of the element.
    /// </summary>
    public class CommandSinkBinding : CommandBinding
    {
        public static readonly DependencyProperty CommandSinkProperty = DependencyProperty.RegisterAttached(
            "CommandSink", typeof(ICommandSink), typeof(CommandSinkBinding), new UIPropertyMetadata(null, OnCommandSinkChanged));

        private ICommandSink m_commandSink;

        public CommandSinkBinding()
        {
        }

        public CommandSinkBinding(ICommand command)
            : base(command)
        {
        }

        /// <summary>The sink the command goes to; it can be given once.</summary>
        public ICommandSink CommandSink
        {
            get => m_commandSink;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (m_commandSink != null)
                {
                    throw new InvalidOperationException("The command sink of a binding can be set only once.");
                }

                m_commandSink = value;
                CanExecute += OnSinkCanExecute;
                Executed += OnSinkExecuted;
            }
        }

        public static ICommandSink GetCommandSink(DependencyObject element)
        {
            return (ICommandSink)element.GetValue(CommandSinkProperty);
        }

        public static void SetCommandSink(DependencyObject element, ICommandSink value)
        {
            element.SetValue(CommandSinkProperty, value);
        }

        private static void OnCommandSinkChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var sink = e.NewValue as ICommandSink;
            if (sink == null)
            {
                return;
            }

            CommandBindingCollection bindings = (element as UIElement)?.CommandBindings ?? (element as ContentElement)?.CommandBindings;
            if (bindings == null)
            {
                return;
            }

            foreach (var binding in bindings)
            {
                if (binding is CommandSinkBinding sinkBinding && sinkBinding.CommandSink == null)
                {
                    sinkBinding.CommandSink = sink;
                }
            }
        }

        private void OnSinkCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_commandSink.CanExecuteCommand(e.Command, e.Parameter, out bool handled);
            e.Handled = handled;
        }

        private void OnSinkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            m_commandSink.ExecuteCommand(e.Command, e.Parameter, out bool handled);
            e.Handled = handled;
        }
    }
}
