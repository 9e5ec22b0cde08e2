    /*
     * Runs a WWW request as a coroutine on host, started in the constructor, and reports the
     * finished request to completed or any exception to failed.
     */
    using System;
    using System.Collections;
    using UnityEngine;

    public class WwwDownloader
    {
        public class WwwException : Exception
        {
            public WwwException( WWW www, string message = "" )
                : base( message + " - " + www.error )
            {
            }

            public WwwException( Exception inner )
                : base( String.Empty, inner )
            {
            }
        }

        public WwwDownloader( MonoBehaviour host, WWW www, Action<WWW> completed, Action<Exception> failed )
        {
            host.StartCoroutine( CR_Download( www, completed, failed ) );
        }

        private IEnumerator CR_Download( WWW www, Action<WWW> completed, Action<Exception> failed )
        {
            yield return www;
            try
            {
                // The error becomes the inner exception of a second WwwException, so its text sits
                // in InnerException, not in the outer message.
                if ( !String.IsNullOrEmpty( www.error ) )
                    throw new WwwException( www );

                completed( www );
            }
            catch ( Exception e )
            {
                var wwwException = new WwwException( e );
                // Without failed, the exception is thrown out of the coroutine.
                if ( failed != null )
                    failed( wwwException );
                else throw wwwException;
            }
        }
    }
