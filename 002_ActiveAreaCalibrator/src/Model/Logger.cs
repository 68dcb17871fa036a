/*
 * Writes a text log whose file is opened lazily: nothing is created until the first Write, which
 * first writes a device-information header read from DeviceSingleton. Close and Dispose act on the
 * writer only if it was created, so a logger that is never written to leaves no file.
 */
using System;
using System.IO;

using ActiveAreaCalibrator.Device;

namespace ActiveAreaCalibrator.Model
{
	internal class Logger : IDisposable
	{
		private Lazy<StreamWriter> fileWriter;

		public Logger(String file)
		{
			// The header records the device values as they are at the first write, not as they
			// were when the logger was constructed.
			fileWriter = new Lazy<StreamWriter>(() =>
			{
				StreamWriter writer = new StreamWriter(file);

				var device = DeviceSingleton.Instance;
				writer.WriteLine("[DEV INFO]");
				writer.WriteLine("Model: {0}", device.ModelNumber);
				writer.WriteLine("Firmware Version: {0}", device.FirmwareVersion);
				writer.WriteLine("Input Screen: {0}x{1}", device.ScreenWidth, device.ScreenHeight);
				writer.WriteLine("Input Active: {0}x{1}", device.ActiveAreaWidth, device.ActiveAreaHeight);
				writer.WriteLine("Input Active Offset: {0}x{1}", device.ActiveAreaHorizontalOffset, device.ActiveAreaVerticalOffset);
				writer.WriteLine("Input Camera Position 0: ({0}, {1})", device.CameraPosition0.X, device.CameraPosition0.Y);
				writer.WriteLine("Input Camera Position 1: ({0}, {1})", device.CameraPosition1.X, device.CameraPosition1.Y);
				writer.WriteLine("Input Camera Position 2: ({0}, {1})", device.CameraPosition2.X, device.CameraPosition2.Y);
				writer.WriteLine("Input Camera Position 3: ({0}, {1})", device.CameraPosition3.X, device.CameraPosition3.Y);
				writer.WriteLine();

				return writer;
			});
		}

		public void Write(String format, params Object[] arguments)
		{
			fileWriter.Value.Write(format, arguments);
		}

		public void WriteLine(String format, params Object[] arguments)
		{
			// Appends a bare '\n' to the format string, so line endings are LF rather than
			// Environment.NewLine, and braces in the format are still read as placeholders.
			Write(format + '\n', arguments);
		}

		public void WriteLine()
		{
			WriteLine(String.Empty);
		}

		public void Close()
		{
			if (fileWriter.IsValueCreated)
			{
				fileWriter.Value.Close();
			}
		}

		#region IDisposable

		private bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// On the finalizer path disposing is false, so the writer is skipped because it is a
		/// managed object that may already be finalized.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			if (disposing)
			{
				if (fileWriter.IsValueCreated)
				{
					fileWriter.Value.Dispose();
				}
			}

			disposed = true;
		}

		~Logger()
		{
			Dispose(false);
		}

		#endregion
	}
}
