using System;
using System.Windows;
using System.Windows.Input;
using Tobii.TecSDK.Common;
using Tobii.TecSDK.Common.Data;
using Tobii.TecSDK.PlatformServices.Win32;
using TobiiPeltemex.SharedComponents.Utilities;
using System.Management;
using Cursor = System.Windows.Forms.Cursor;

namespace Tobii.TecSDK.WindowsControl {
    internal class MouseCursor : IMouseCursor, IDisposable {
        private const string DefaultCursorName = "Default";
        private const string HiddenCursorName = "Hidden";

        private readonly IServerFacade _server;

        private Cursor _transparentCursor;
        private SecureDesktopWatcher _secureDesktopWatcher;
        private int _mouseClickUpDelay;
        private readonly IErrorReportingService _errorReportingService;
        
        static MouseCursor() {
            CursorUtilities.ResetAllDefaultCursors();
        }

        private string _cursor = DefaultCursorName;

        public MouseCursor(IErrorReportingService errorReportingService, IServerFacade server) {
            if (errorReportingService == null) { throw new ArgumentNullException("errorReportingService"); }
            _errorReportingService = errorReportingService;
            _server = server;
            UpdateMouseClickUpDelay();
            _server.EffectiveInteractionSettingsChanged += ServerOnEffectiveInteractionSettingsChanged;

            try {
                _secureDesktopWatcher = new SecureDesktopWatcher();
                _secureDesktopWatcher.SecureDesktopStarted += delegate {
                    CursorUtilities.ResetAllDefaultCursors();
                };
            }
            catch (ManagementException e) {
                _errorReportingService.LogWarn("There was a WMI problem during creating a desktop watcher", e);   
            }
        }

        #region Implementation of IMouseCursor

        public Point GetPosition() {
            return CursorUtilities.GetCursorPosition();
        }

        public void SetPosition(Point pointOnScreen) {
            CursorUtilities.SetCursorPosition(pointOnScreen);
        }

        public void Click(MouseButton button) {
            CursorUtilities.Click(button, _mouseClickUpDelay);
            RefreshCursor();
        }

        public void DoubleClick(MouseButton button) {
            CursorUtilities.DoubleClick(button, _mouseClickUpDelay);
            RefreshCursor();
        }

        public void ButtonDown(MouseButton button) {
            CursorUtilities.MouseDown(button);
        }

        public void ButtonUp(MouseButton button) {
            CursorUtilities.MouseUp(button);
        }

        public bool IsDraggingAllowed {
            get {
                var point = CursorUtilities.GetCursorPosition();
                var hit = WindowHitTest.HitTestPoint((int)point.X, (int)point.Y);
                return hit != WindowHitTestValue.HTMINBUTTON && hit != WindowHitTestValue.HTMAXBUTTON && hit != WindowHitTestValue.HTCLOSE && hit != WindowHitTestValue.HTSYSMENU;
            }
        }

        public string Cursor {
            get { return _cursor; }
            set {
                if (value != _cursor) {
                    _cursor = value;
                    RefreshCursor();
                }
            }
        }

        private void RefreshCursor() {
            switch (_cursor) {
                case DefaultCursorName:
                    ResetAllDefaultCursors();
                    break;
                case HiddenCursorName:
                    Hide();
                    break;
                default:
                    SetCursor(_cursor);
                    break;
            }
        }

        private void UpdateMouseClickUpDelay() {
            _mouseClickUpDelay = _server.GetEffectiveWindowsControlSettings().MouseEmulationSettings.MouseClickDelayMouseUp;
        }

        private void ServerOnEffectiveInteractionSettingsChanged(object sender, InteractionSettingsEventArgs interactionSettingsEventArgs) {
            UpdateMouseClickUpDelay();
        }

        private void ResetAllDefaultCursors() {
            CursorUtilities.ResetAllDefaultCursors();
        }

        private void Hide() {
            if(_transparentCursor == null) {
                var resource = Application.GetResourceStream(new Uri("/transparent.cur", UriKind.Relative));
                if(resource != null) {
                    _transparentCursor = new Cursor(resource.Stream);
                } else {
                    _errorReportingService.LogError("Couldn't load transparent cursor resource.");
                }
            }
            if(_transparentCursor != null) {
                CursorUtilities.SetAllCursors(_transparentCursor);
            }
        }

        private void SetCursor(string name) {
            try {
                CursorUtilities.SetCursor(string.Format("Cursors/{0}.cur", name));
            } catch (Exception e) {
                _errorReportingService.LogErrorFormat(e, "Couldn't load cursor {0}.", name);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if(disposing) {
                CursorUtilities.ResetAllDefaultCursors();
                if (_secureDesktopWatcher != null) {
                    _secureDesktopWatcher.Dispose();
                    _secureDesktopWatcher = null;
                }
                if (_server != null) {
                    _server.EffectiveInteractionSettingsChanged -= ServerOnEffectiveInteractionSettingsChanged;
                }
            }
        }

        #endregion
    }
}
