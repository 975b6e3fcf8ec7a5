/*
 * Defines a base discoverer whose Start does nothing and returns false, and a LibVLC-backed one
 * that scans the local network. The LibVLC version takes a reference on the shared LibVLC, picks
 * the first LAN discovery service and starts it. After a fixed two-second wait on a thread-pool
 * thread, it parses each media item found and hands the list to the callback. If no service exists
 * or the start fails, it releases the LibVLC reference and returns false.
 */
using CPC.Engines.Settings;
using LibVLCSharp.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CommonAllPlayers.LibVlcPlayer
{
    public class IDiscoverer
    {
       public delegate void ReceiveListHandler(List<Item> list);

        public class Item
        {
            public string Name;
            public string Url;
            public bool IsFolder;
        }

        /// <summary>
        /// The base version reports that discovery is not available.
        /// </summary>
        public virtual bool Start(string name, ReceiveListHandler ev)
        {
            return false;
        }

        public virtual void Stop()
        {

        }
    }

    class LibVlcDiscoverer : IDiscoverer
    {
        MediaDiscoverer _MediaDiscoverer;
        public override bool Start(string name, ReceiveListHandler ev)
        {
            LibVLC libvlc = LibVlcApiManager.GetLib();
            var lan = libvlc.MediaDiscoverers (MediaDiscovererCategory.Lan);
            if (lan.Length == 0)
            {
                LibVlcApiManager.Free();
                return false;
            }
            // The name argument is replaced by the first LAN service, so the value the caller
            // passes has no effect.
            name = lan [ 0 ].Name;
            _MediaDiscoverer = new MediaDiscoverer(libvlc, name );
            _MediaDiscoverer.Stopped += _MediaDiscoverer_Stopped;
            if (_MediaDiscoverer.Start() == false)
            {
                _MediaDiscoverer.Dispose();
                _MediaDiscoverer = null;
                LibVlcApiManager.Free();
                return false;
            }

            // The callback is invoked from a thread-pool thread, not from the thread that called
            // Start.
            Task.Run(() =>
            {
                
                // The list is built once from whatever was found in these two seconds; items that
                // appear later are not reported by this method.
                System.Threading.Thread.Sleep(2000);
                if (ev != null)
                {
                    List<IDiscoverer.Item> list = new List<IDiscoverer.Item>();
                    var items = _MediaDiscoverer.MediaList;
                    foreach (Media item in items )
                    {
                        Item item2 = new Item();
                        // Waits for the local parse to finish so Type is filled in before the
                        // folder check below.
                        item.Parse(MediaParseOptions.ParseLocal).Wait(); ;
                        item2.IsFolder = item.Type == MediaType.Directory;
                        // Both Name and Url carry the media MRL.
                        item2.Name = item.Mrl;
                        item2.Url = item.Mrl;
                        list.Add(item2);
                        foreach (Media subItem in item.SubItems)
                        { 
                        }
                            

                    }
                    ev(list);
                }
            });
            return true;
        }

        private void _MediaDiscoverer_Stopped(object sender, EventArgs e)
        {
        }

        public override void Stop()
        {
            // Acts only when Start got as far as creating the discoverer.
            if (_MediaDiscoverer != null)
                _MediaDiscoverer.Stop();
        }
    }
}
