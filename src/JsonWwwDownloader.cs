/*
 * Downloads a URL through WwwDownloader and parses the response body as JSON into T, handing the
 * result and the WWW to completed. Errors are wrapped in JsonWwwException and given to failed, or
 * thrown when failed is null.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

    public class JsonWwwDownloader
    {
        public class JsonWwwException : Exception
        {
            public JsonWwwException( String message = "" )
                : base( message )
            {
            }

            public JsonWwwException( String message, Exception inner )
                : base( message, inner )
            {
            }
        }

        public void Download<T>( MonoBehaviour host, string url, Action<T, WWW> completed, Action<Exception> failed )
        {
            new WwwDownloader( host, new WWW( url ),
                               ( www ) =>
                                   {
                                       // This throw happens inside WwwDownloader's try, so it
                                       // reaches the failure lambda below as a WwwException inside
                                       // a JsonWwwException with an empty message.
                                       if ( String.IsNullOrEmpty( www.text ) )
                                           throw new JsonWwwException( "Json file on server empty!" );

                                       try
                                       {
                                           // Exceptions thrown by completed itself are caught here
                                           // too and reported as parse errors.
                                           completed.Invoke( JsonConvert.DeserializeObject<T>( www.text ), www );
                                       }
                                       catch ( Exception e )
                                       {
                                           var jsonException =
                                               new JsonWwwException( "Json Parse Error: Is this JSON correct?: " + www.text, e );
                                           // When failed is null the rethrow is caught again by
                                           // WwwDownloader and passed to the failure lambda, which
                                           // throws once more out of the coroutine.
                                           if ( failed != null )
                                               failed( jsonException );
                                           else
                                               throw jsonException;
                                       }
                                   },
                               ( exception ) =>
                                   {
                                       var e = new JsonWwwException( String.Empty, exception );
                                       if ( failed != null )
                                           failed( e );
                                       else
                                           throw e;
                                   } );
        }
    }
