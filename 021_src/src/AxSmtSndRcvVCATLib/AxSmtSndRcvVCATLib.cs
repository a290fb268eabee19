/*
 * Wraps an ActiveX control in a Windows Forms AxHost so managed code can call its methods and
 * receive its events. AttachInterfaces stores the control's COM interface in ocx. Each public
 * method throws InvalidActiveXStateException while ocx is null, and otherwise passes its arguments
 * straight to the control and casts the result. CreateSink connects a multicaster to the control's
 * event interface through a connection point. The multicaster calls the host's internal Raise
 * methods, which fire the managed events with the host as sender, and DetachSink disconnects that
 * connection.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
namespace AxSmtSndRcvVCATLib
{
	/// <summary>
	/// The GUID in ClsidAttribute is the same one passed to the base constructor, so the two must
	/// be changed together.
	/// </summary>
	[DefaultEvent("OnTermExit"), DesignTimeVisible(true), ClsidAttribute("{39404b74-b24b-4445-834d-45a323b02fc1}")]
	public class AxSmtSndRcvVCAT : AxHost
	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds. Because that method swallows a failed cast,
		/// every wrapper method then throws InvalidActiveXStateException instead of calling the
		/// control.
		/// </summary>
		private SmtSndRcvVCATLib._DSmtSndRcvVCAT ocx = null;

		/// <summary>
		/// Created in CreateSink and kept for the life of the connection, so the COM sink object
		/// stays referenced while the control can still call it.
		/// </summary>
		private AxSmtSndRcvVCATEventMulticaster eventMulticaster = null;
		/// <summary>
		/// Set only when CreateSink succeeds. If it stays null, DetachSink's Disconnect call throws
		/// and that exception is caught and ignored.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;

		public event EventHandler OnTermExit;
		public event EventHandler OnTermComplete;

		public event _DSmtSndRcvVCATEvents_OnRcvStateEventHandler OnRcvState;

		//Constructor
		public AxSmtSndRcvVCAT() : base("39404b74-b24b-4445-834d-45a323b02fc1")
		{
			// AxHost calls this delegate to show the about box, which is passed on to the
			// control's own AboutBox.
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox) );
		}
		
		
		// AxHost overriden functions
		//For exposing events through AxHost wrapper
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxSmtSndRcvVCATEventMulticaster(this);
				// Needs ocx to be attached already, since the connection point is looked up on it.
				// If this throws, the exception is dropped and none of the three events ever
				// fires.
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster,  typeof(SmtSndRcvVCATLib._DSmtSndRcvVCATEvents));
			}
			catch (Exception e)
			{
			}
		}

		protected override void DetachSink() 
		{ 
			try
			{
				// Ends the event connection, after which the control can no longer call back into
				// the multicaster.
				cookie.Disconnect();
			}
			catch (Exception e)
			{
			}
		}

		protected override void AttachInterfaces()
		{
			try
			{
				// If the control object does not implement this interface, the cast throws, the
				// exception is swallowed, and ocx stays null.
				ocx = (SmtSndRcvVCATLib._DSmtSndRcvVCAT)GetOcx();
			}
			catch (Exception e)
			{
			}
		}

		//Firing AxHost specific events
		internal void RaiseOnOnTermExit(object sender, EventArgs e)
		{
			// The check avoids a NullReferenceException when no handler is subscribed, because a
			// field-like event with no handlers is null.
			if (OnTermExit != null)
				OnTermExit(sender, e);
		}

		internal void RaiseOnOnTermComplete(object sender, EventArgs e)
		{
			if (OnTermComplete != null)
				OnTermComplete(sender, e);
		}

		internal void RaiseOnOnRcvState(object sender, _DSmtSndRcvVCATEvents_OnRcvStateEvent e)
		{
			// Handlers get the event object by reference, so a handler that changes szType changes
			// the value the multicaster sends back to the control.
			if (OnRcvState != null)
				OnRcvState(sender, e);
		}

		public virtual void AboutBox()
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.AboutBox();
		
		}
		
		public virtual int PosToVCATSndRcv(string szIP, int nPort, int iTimeout)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("PosToVCATSndRcv", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.PosToVCATSndRcv(szIP, nPort, iTimeout);
			return ret;
		}
		
		public virtual void InitData()
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("InitData", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.InitData();
		
		}
		
		public virtual int SetTRData(short iIndex, string szData)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SetTRData", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.SetTRData(iIndex, szData);
			return ret;
		}
		
		public virtual string GetResDataCount(short iCount, short iType)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("GetResDataCount", AxHost.ActiveXInvokeKind.MethodInvoke);
			string ret = (string)ocx.GetResDataCount(iCount, iType);
			return ret;
		}
		
		public virtual short SendToVCat(string szIP, int nPort, int iTimeout)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SendToVCat", AxHost.ActiveXInvokeKind.MethodInvoke);
			short ret = (short)ocx.SendToVCat(szIP, nPort, iTimeout);
			return ret;
		}
		
		public virtual int BmpToEncSign(string ucaWorkKey, string ucIndex, string ucaBmpPath, ref Object ucpHashData, ref Object ucpEncSignData)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("BmpToEncSign", AxHost.ActiveXInvokeKind.MethodInvoke);
			// After the call, the two ref arguments hold whatever values the control assigned, so
			// callers read their outputs from them rather than from the return value.
			int ret = (int)ocx.BmpToEncSign(ucaWorkKey, ucIndex, ucaBmpPath, ref ucpHashData, 
				ref ucpEncSignData);
			return ret;
		}
		
		public virtual int GetExitErrorCode()
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("GetExitErrorCode", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.GetExitErrorCode();
			return ret;
		}
		
		public virtual string BmpToEncSignWeb(string ucaWorkKey, string ucIndex, string ucaBmpPath)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("BmpToEncSignWeb", AxHost.ActiveXInvokeKind.MethodInvoke);
			string ret = (string)ocx.BmpToEncSignWeb(ucaWorkKey, ucIndex, ucaBmpPath);
			return ret;
		}
		
		public virtual int DecodeBASE64(string strSource, int iLength, ref Object strDecodeData)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("DecodeBASE64", AxHost.ActiveXInvokeKind.MethodInvoke);
			// The decoded result comes back through strDecodeData. The int return is the control's
			// own status value.
			int ret = (int)ocx.DecodeBASE64(strSource, iLength, ref strDecodeData);
			return ret;
		}
		
		public virtual int DecodeBASE64Bmp(string strSource, int iLength, string strFilePath)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("DecodeBASE64Bmp", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.DecodeBASE64Bmp(strSource, iLength, strFilePath);
			return ret;
		}
		
		public virtual int SMTSetData(string strKey, string strValue)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SMTSetData", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.SMTSetData(strKey, strValue);
			return ret;
		}
		
		public virtual string SMTGetData(short nCount, string strKey)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SMTGetData", AxHost.ActiveXInvokeKind.MethodInvoke);
			string ret = (string)ocx.SMTGetData(nCount, strKey);
			return ret;
		}
		
		public virtual short SMTTcpSend(int nKeyType, string szIP, int nPort, int iTimeout)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SMTTcpSend", AxHost.ActiveXInvokeKind.MethodInvoke);
			short ret = (short)ocx.SMTTcpSend(nKeyType, szIP, nPort, iTimeout);
			return ret;
		}
		
		public virtual int SMTTcpSendRcv(int nKeyType, string szIP, int nPort, int iTimeout)
		{
			if(ocx == null)
				throw new AxHost.InvalidActiveXStateException("SMTTcpSendRcv", AxHost.ActiveXInvokeKind.MethodInvoke);
			int ret = (int)ocx.SMTTcpSendRcv(nKeyType, szIP, nPort, iTimeout);
			return ret;
		}






	}
	
	// Delegates
	public delegate void _DSmtSndRcvVCATEvents_OnRcvStateEventHandler(object sender, _DSmtSndRcvVCATEvents_OnRcvStateEvent e);
	
	// Event wrappers
	public class _DSmtSndRcvVCATEvents_OnRcvStateEvent
	{
		
		
		/// <summary>
		/// A public, writable field, so a handler can replace the value the control passed in.
		/// </summary>
		public object szType;
		public _DSmtSndRcvVCATEvents_OnRcvStateEvent(object szType)
		{
			this.szType = szType;
		}
	}
	
	// Event multicaster
	[ClassInterface(ClassInterfaceType.None)]
	public class AxSmtSndRcvVCATEventMulticaster : SmtSndRcvVCATLib._DSmtSndRcvVCATEvents
	{
		
		private AxSmtSndRcvVCAT parent;
		
		public AxSmtSndRcvVCATEventMulticaster(AxSmtSndRcvVCAT parent)
		{
			this.parent = parent;
		}
		
		/// <summary>
		/// The control calls this through the connection point, and it carries no data, so a fresh
		/// empty EventArgs is passed on.
		/// </summary>
		public virtual void OnTermExit()
		{
			EventArgs e = new EventArgs();
			parent.RaiseOnOnTermExit(parent, e);
		}
		
		public virtual void OnTermComplete()
		{
			EventArgs e = new EventArgs();
			parent.RaiseOnOnTermComplete(parent, e);
		}
		
		public virtual void OnRcvState(ref object szType)
		{
			// The incoming ref value is wrapped so managed handlers, which cannot take a ref
			// parameter through EventHandler-style delegates, can still change it.
			_DSmtSndRcvVCATEvents_OnRcvStateEvent e = new _DSmtSndRcvVCATEvents_OnRcvStateEvent(szType);
			parent.RaiseOnOnRcvState(parent, e);
			// Copies any value a handler set back into the ref parameter, so the change reaches
			// the control after the call returns.
			szType = e.szType;
		}
		
	}
}
