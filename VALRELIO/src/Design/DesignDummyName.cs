/*
 * DummyName subclass that passes the name straight to the base constructor; its GetImageUriString
 * override throws NotImplementedException.
 */
#region

using System;
using VALRELIO.Contracts.Model;

#endregion

namespace VALRELIO.Design
{
    public class DesignDummyName : DummyName
    {
        public DesignDummyName(string name) : base(name)
        {
        }

        public override string GetImageUriString()
        {
            throw new NotImplementedException();
        }
    }
}
