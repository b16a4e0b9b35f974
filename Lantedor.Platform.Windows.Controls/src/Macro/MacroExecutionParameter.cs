/*
 * Wraps one macro execution parameter in a DependencyObject so that its Value can take part in WPF
 * property binding. Build chooses a private generic subclass whose Value dependency property is
 * typed as int, Guid, bool, double, DateTime or string. Every other type falls back to string
 * storage, while ProxyParameterType still records the requested type. A change to Value goes
 * through the shared static callback to OnValueChanged, which raises ValueModified. Disposal
 * follows the standard pattern: Dispose(bool) is an empty virtual hook.
 */
using System;
using System.Windows;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Macro;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Macro
{
	public abstract class MacroExecutionParameter : DependencyObject, IDisposable
	{
		/// <summary>
		/// The default of typeof(string) is always overwritten, because both constructors set
		/// ProxyParameterType.
		/// </summary>
		public static readonly DependencyProperty ProxyParameterTypeProperty = DependencyProperty.Register(nameof(ProxyParameterType), typeof(Type), typeof(MacroExecutionParameter), new PropertyMetadata(typeof(string)));
		public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register(nameof(Workspace), typeof(IWorkspace), typeof(MacroExecutionParameter));

		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// For example, an int parameter named "Count" gives "Int32 Count".
		/// </summary>
		public string ParameterTooltip => $"{ProxyParameterType.Name} {Name}";

		public MacroExecutionParameterXml ProxyParameter
		{
			get;
			set;
		}

		public Type ProxyParameterType
		{
			get
			{
				return (Type)GetValue(ProxyParameterTypeProperty);
			}

			private set
			{
				SetValue(ProxyParameterTypeProperty, value);
			}
		}

		public IWorkspace Workspace
		{
			get
			{
				return (IWorkspace)GetValue(WorkspaceProperty);
			}

			set
			{
				SetValue(WorkspaceProperty, value);
			}
		}
		/// <summary>
		/// Value is exposed as object. Each subclass stores it in a dependency property typed to
		/// its own T.
		/// </summary>
		public abstract object Value
		{
			get;
			set;
		}

		protected MacroExecutionParameter(Type type)
		{
			this.ProxyParameterType = type;
		}

		protected MacroExecutionParameter(Type type, string name) : this(type)
		{
			this.Name = name;
		}

		/// <summary>
		/// Fallback example: Build(typeof(decimal)) returns an
		/// InternalExecutionParameter&lt;string&gt; whose ProxyParameterType is decimal. Its Value
		/// therefore holds strings, not decimals.
		/// </summary>
		public static MacroExecutionParameter Build(Type type)
		{
			MacroExecutionParameter obj = null;

			if (type == typeof(int))
			{
				obj = new InternalExecutionParameter<int>(type);
			}
			else if (type == typeof(Guid))
			{
				obj = new InternalExecutionParameter<Guid>(type);
			}
			else if (type == typeof(bool))
			{
				obj = new InternalExecutionParameter<bool>(type);
			}
			else if (type == typeof(double))
			{
				obj = new InternalExecutionParameter<double>(type);
			}
			else if (type == typeof(DateTime))
			{
				obj = new InternalExecutionParameter<DateTime>(type);
			}
			else if (type == typeof(string))
			{
				obj = new InternalExecutionParameter<string>(type);
			}
			else
			{
				obj = new InternalExecutionParameter<string>(type);
			}

			return obj;
		}

		private void OnValueChanged()
		{
			ValueModified?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Every generic ValueProperty registers this as its change callback. That is how a Value
		/// change reaches ValueModified.
		/// </summary>
		protected static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as MacroExecutionParameter)?.OnValueChanged();
		}

		public event EventHandler ValueModified;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		private class InternalExecutionParameter<T> : MacroExecutionParameter, IDisposable
		{
			/// <summary>
			/// Static fields are per closed generic type, so each T registers its own
			/// ValueProperty. Each one has a distinct owner type, so the shared name "Value" does
			/// not collide.
			/// </summary>
			public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(T), typeof(InternalExecutionParameter<T>), new PropertyMetadata(OnValuePropertyChanged));

			public override object Value
			{
				get
				{
					return (T)GetValue(ValueProperty);
				}

				set
				{
					// SetValue checks the value against T, so a value of another type is rejected
					// with an exception and is not stored.
					SetValue(ValueProperty, value);
				}
			}

			public InternalExecutionParameter(Type type) : base(type)
			{
			}
		}

		/// <summary>
		/// The finalizer passes false. Dispose() calls GC.SuppressFinalize, so this does not run
		/// after an explicit Dispose.
		/// </summary>
		~MacroExecutionParameter()
		{
			Dispose(false);
		}
	}
}
