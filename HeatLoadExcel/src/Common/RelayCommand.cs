/*
 * Wraps an execute delegate and an optional predicate as a WPF ICommand, so view models can bind
 * buttons to methods. The command never raises its own enablement change; WPF re-queries
 * CanExecute whenever CommandManager suggests it.
 */
using System;
using System.Windows.Input;
using System.Diagnostics;

namespace HeatLoadExcel.Common
{
	/// <summary>
	/// A command whose sole purpose is to relay its functionality to other objects by invoking delegates.
	/// </summary>
	public class RelayCommand : ICommand
	{
		private readonly Action<object> _execute;
		private readonly Predicate<object> _canExecute;
		/// <summary>
		/// Creates a new command. 
		/// </summary>
		/// <param name="execute">The execution logic.</param>
		public RelayCommand(Action<object> execute) : this(execute, null)
		{
		}
		/// <summary>
		/// Creates a new command with conditional execution. 
		/// </summary>
		/// <param name="execute">The execution logic.</param>
		/// <param name="canExecute">The execution status logic.</param>
		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
			// The check runs at construction, so a null action fails when the command is created
			// rather than at the first Execute.
			if (execute == null)
				throw new ArgumentNullException("execute");
			_execute = execute;
			_canExecute = canExecute;
		}

		/// <summary>
		/// CanExecute method, based on the condition given
		/// </summary>
		/// <param name="parameter">Parameter</param>
		/// <returns>Returns true if _canExecute is null or _canExecute method returns true</returns>
		[DebuggerStepThrough]
		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(parameter);
		}
		/// <summary>
		/// Class that representing the command event subscription on execution completion.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			// Handlers go straight to CommandManager.RequerySuggested, so WPF re-evaluates
			// CanExecute after input and focus changes without the command tracking any
			// subscribers.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
		/// <summary>
		/// Execution of the command.
		/// </summary>
		/// <param name="parameter">Execution parameter.</param>
		public void Execute(object parameter)
		{
			_execute(parameter);
		}
	}
}
