/*
 * Callback given the original request, its response and redirect Uri; returns a bool.
 */
using System;

namespace BestHTTP
{
	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
