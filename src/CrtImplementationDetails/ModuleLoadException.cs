/*
 * Defines exceptions for a module that fails to load; the handler variant also carries a second,
 * nested exception raised while handling the first. Both are serializable. The nested exception
 * travels under the "NestedException" entry, which GetObjectData writes and the serialization
 * constructor reads back, so the two names must stay equal.
 */
using System;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
		protected ModuleLoadException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base ( info, context )
		{
		}

		public ModuleLoadException( string message, Exception innerException) : base( message, innerException )
		{
		}

		public ModuleLoadException( string message) : base( message )
		{
		}
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
		/// <summary>
		/// The placeholders are the type, the message, the inner (primary) exception and the nested
		/// exception, in that order.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
		private System.Exception m_NestedException;

		protected ModuleLoadExceptionHandlerException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base ( info, context )
		{
			m_NestedException = (System.Exception)info.GetValue("NestedException",typeof(System.Exception));

			GC.KeepAlive( this );
		} 

		/// <summary>
		/// The nested exception is set through the property, while the inner one goes to the base
		/// as usual.
		/// </summary>
		public ModuleLoadExceptionHandlerException( string message, Exception innerException, Exception nestedException) : base( message, innerException )
		{
			this.NestedException = nestedException;
		}

		public System.Exception NestedException
		{
			get
			{
				return m_NestedException;
			}
			set
			{
				m_NestedException = value;
			}
		}

		public override String ToString() 
		{
			string nestedException;
			string innerException;        

			if (this.InnerException != null)
				innerException = this.InnerException.ToString();
			else
				innerException = String.Empty;

			if (this.NestedException != null)
				nestedException = this.NestedException.ToString();
			else
				nestedException = String.Empty;

			// A missing message, inner or nested exception prints as an empty section rather than
			// failing.
			string str = string.Format(formatString, this.GetType(), (this.Message != null) ? this.Message : string.Empty, (innerException != null) ? innerException : string.Empty, (nestedException != null) ? nestedException : string.Empty);
			GC.KeepAlive( this );
			return str;
		}

		[System.Security.SecurityCritical]
		public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Base data is added first, so the standard exception fields are stored alongside the
			// nested one.
			base.GetObjectData( info, context );
			info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
			GC.KeepAlive( this );
		}
    }

}
