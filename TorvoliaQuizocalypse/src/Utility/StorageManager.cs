/*
 * Obtains a storage container on demand: GetStarageContainer returns the open container while the
 * device is connected, and otherwise starts the asynchronous device selector and returns null, so
 * callers have to ask again later. The selector's callback opens a container named "Quizocalypse",
 * replaces any older one and reports the outcome through StatusChange. RequestRunning makes sure
 * only one selector request is pending at a time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace Torvolia.Quizocalypse.Utility
{
    public class StorageManager : GameComponent
    {
        #region Fields

        private StorageContainer _Storage;

        private StorageDevice _Dev;

        /// <summary>
        /// Set when the selector is opened and cleared when its callback finishes; it stops further
        /// requests in between.
        /// </summary>
        public Boolean RequestRunning;

        #endregion Fields

        #region Props

        public Boolean IsStorageValid
        {
            get
            {
                // Valid only with a device, a connection and an open container; after a disconnect
                // the next request opens the selector again.
                return null != _Dev && _Dev.IsConnected && null != _Storage;
            }
        }

        #endregion Props

        #region Constructor

        public StorageManager(Game game)
            : base(game)
        {
            

        }

        #endregion Constructor

        #region Events

        public event EventHandler<StorageRequestEventArgs> StatusChange;

        #endregion Events

        #region Methods
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public StorageContainer GetStarageContainer()
        {
            if (!IsStorageValid)
            {
                // No new request is started while the Guide is visible or a request is pending.
                if (!Guide.IsVisible && !RequestRunning)
                {
                    RequestRunning = true;
                    Guide.BeginShowStorageDeviceSelector(
                        new AsyncCallback(EndStorageSelect),
                        null
                    );
                }
                return null;
            }
            return _Storage;
        }
        #endregion Methods
        private void EndStorageSelect(IAsyncResult ar)
        {
             // Runs as the selector's completion callback.
             _Dev = Guide.EndShowStorageDeviceSelector(ar);
             try
             {
                 if (null != _Dev && _Dev.IsConnected)
                 {
                     if (null != _Storage)
                     {
                         // The previous container is disposed before being replaced.
                         _Storage.Dispose();
                         _Storage = null;
                     }
                     if (null != _Dev && _Dev.IsConnected)
                     {
                         _Storage = _Dev.OpenContainer("Quizocalypse");
                         FireStatusChange(StorageRequestStatus.Sucess);
                     }
                 }
                 else
                 {
                     // A missing or disconnected device is reported as Pending, and the next
                     // GetStarageContainer call asks again.
                     FireStatusChange(StorageRequestStatus.Pending);
                 }
             }
             catch (Exception)
             {
                 // Any failure while opening is reported as Faild.
                 FireStatusChange(StorageRequestStatus.Faild);
             }
               // Cleared whether the open worked or failed, so a later call can start a new
               // request.
               RequestRunning = false;
        }

        private void FireStatusChange(StorageRequestStatus status)
        {
            // Does nothing when there are no subscribers.
            if (null != StatusChange)
            {
                StatusChange(this, new StorageRequestEventArgs(status));
            }
        }
    }

    public class StorageRequestEventArgs : EventArgs
    {
        public StorageRequestStatus Status { get; set; }

        public StorageRequestEventArgs(StorageRequestStatus status)
        {
            Status = status;
        }
    }
}
