/*
 * Holds the SMTP settings for sending alert mail: server, sender address, port, user name, and the
 * password as raw bytes, with a change event on each property setter. The copy constructor copies
 * the password into a new array, so copy and source never share it. Clear resets every field to an
 * empty value.
 */
using System;
using System.Collections.Generic;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class SmtpAlertConfiguration : ObservableDomain 
    {
        private string _SmtpServer;
        private string _SmtpFromAddress;
        private int _SmtpPort;
        private string _SmtpUserName;
        private byte[] _SmtpPassword;


        public SmtpAlertConfiguration()
            : base()
        {
            // Port starts at 25, the standard SMTP port; the other fields stay null until set.
            _SmtpPort = 25;
        }

        public SmtpAlertConfiguration(SmtpAlertConfiguration c)
            : base()
        {
            _SmtpServer = c.SmtpServer;
            _SmtpFromAddress = c.SmtpFromAddress;
            _SmtpPort = c.SmtpPort;
            _SmtpUserName = c.SmtpUserName;

            if (c.SmtpPassword != null)
            {
                _SmtpPassword = new byte[c.SmtpPassword.Length];
                c.SmtpPassword.CopyTo(_SmtpPassword,0);
            }
        }


        public string SmtpServer 
        {
            get 
            {
                return _SmtpServer;
            }
            set 
            {
                _SmtpServer = value;
                OnPropertyChanged("SmtpServer");
            }
        }

        public string SmtpFromAddress 
        {
            get 
            {
                return _SmtpFromAddress;
            }
            set 
            {
                _SmtpFromAddress = value;
                OnPropertyChanged("SmtpFromAddress");
            }

        }
        
        public int SmtpPort 
        {
            get 
            {
                return _SmtpPort;
            }
            set 
            {
                _SmtpPort = value;
                OnPropertyChanged("SmtpPort");
            }
        }

        public string SmtpUserName 
        {
            get 
            {
                return _SmtpUserName;
            }
            set 
            {
                _SmtpUserName = value;
                OnPropertyChanged("SmtpUserName");
            }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so changing its bytes changes this
        /// object's value without any change event.
        /// </summary>
        public byte[] SmtpPassword 
        {
            get 
            {
                return _SmtpPassword;
            }
            set 
            {
                _SmtpPassword = value;
                OnPropertyChanged("SmtpPassword");
            }
        }

        /// <summary>
        /// Writes the fields directly, so no change event is raised and bound views keep their old
        /// values. Strings become "" rather than the null a new instance has, and the password
        /// becomes null.
        /// </summary>
        public void Clear()
        {
            _SmtpServer = "";
            _SmtpFromAddress = "";
            _SmtpPassword = null;
            _SmtpUserName = "";
            _SmtpPort = 25;
        }
    }
}
