/*
 * Callback receiving one header name together with all of its values.
 */
using System.Collections.Generic;

namespace BestHTTP
{
	public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}
