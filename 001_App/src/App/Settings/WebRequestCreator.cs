/*
 * Implements IWebRequestCreate so that every URI passed to Create yields an FtpRequest, whatever
 * its scheme.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class WebRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return new FtpRequest(uri);
        }
    }
}
