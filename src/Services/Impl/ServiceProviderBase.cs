/*
 * Base for classes that wrap one WCF client channel. The constructor checks the license before
 * anything else, and Client creates the channel lazily on first use. Setting OboToken or TechToken
 * rebuilds the channel at once. CreateChannel reapplies the queued endpoint behaviors to the
 * shared ChannelFactory, aborts the previous channel, and then opens a new one. Dispose closes the
 * current channel, falling back to Abort if Close fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using log4net;
using ZenmeNex.Common.License;
using ZenmeNex.Common.Services.Inf;

namespace ZenmeNex.Common.Services.Impl
{
    public abstract class ServiceProviderBase<TChannel> : IServiceProviderBase where TChannel : class
    {
        private TChannel _channel;
        private SecurityToken _oboToken;
        private SecurityToken _techToken;
        private readonly List<IEndpointBehavior> _behaviors = new List<IEndpointBehavior>();
        private readonly ChannelFactory<TChannel> _serviceFactory;
        private readonly string _endpointConfigurationName;

        protected readonly ILog _logger;

        protected ServiceProviderBase(string endpointConfigurationName, ILog logger, 
        ChannelFactory<TChannel> serviceFactory, string appName = "ZenmeNex.Common")
        {
            _endpointConfigurationName = endpointConfigurationName;
            _logger = logger;
            _serviceFactory = serviceFactory;

            CheckLicense(appName);
        }

        /// <summary>
        /// This constructor leaves _endpointConfigurationName null.
        /// </summary>
        protected ServiceProviderBase(ILog logger, ChannelFactory<TChannel> serviceFactory, string appName = "ZenmeNex.Common")
        {
            _logger = logger;
            _serviceFactory = serviceFactory;

            CheckLicense(appName);
        }

        /// <summary>
        /// A missing or non-boolean "rbteamowner" app setting counts as false. Only the value true
        /// skips validation. When validation fails, the error is logged as Fatal and the exception
        /// propagates out of the constructor, so no instance is created.
        /// </summary>
        private void CheckLicense(string appName)
        {
            if (!bool.TryParse(ConfigurationManager.AppSettings["rbteamowner"], out var isOwner))
            {
                isOwner = false;
            }

            //skip license check if owner
            if (isOwner)
            {
                return;
            }

            var validator = new LicenseValidator();
            if (validator.CheckLicense(appName))
            {
                return;
            }

            _logger.Fatal("It is not a valid license");
            throw new LicenseException(typeof(ServiceProviderBase<TChannel>), this, "It is not a valid license");
        }

        /// <summary>
        /// Any assignment, including null, replaces the channel immediately. A non-null OboToken
        /// takes precedence over TechToken in CreateChannel.
        /// </summary>
        protected SecurityToken OboToken
        {
            set
            {
                _oboToken = value;
                CreateChannel();
            }
            get { return _oboToken; }
        }

        public SecurityToken TechToken
        {
            set
            {
                _techToken = value;
                CreateChannel();
            }
            get { return _techToken; }
        }

        /// <summary>
        /// The channel is built only on first access. After that, it changes only when a token is
        /// set.
        /// </summary>
        protected TChannel Client
        {
            get
            {
                if (_channel == null)
                {
                    CreateChannel();
                }

                return _channel;
            }
        }

        /// <summary>
        /// GetCurrentMethod returns HandleError itself, so the logged name is this class's full
        /// name plus "HandleError", not the method that failed.
        /// </summary>
        private void HandleError(Exception exception)
        {
            var type = MethodBase.GetCurrentMethod().DeclaringType;
            if (type != null)
                _logger.Error(type.FullName + "." + MethodBase.GetCurrentMethod().Name, exception);
        }

        private void CreateChannel()
        {
            try
            {
                // Each behavior's type is removed before the behavior is added, so a type occurs
                // only once on the endpoint. Without the removal, the keyed-by-type collection
                // would throw on the second CreateChannel.
                foreach (var behavior in _behaviors)
                {
                    _serviceFactory.Endpoint.EndpointBehaviors.Remove(behavior.GetType());
                    _serviceFactory.Endpoint.EndpointBehaviors.Add(behavior);
                }

                (_channel as ICommunicationObject)?.Abort();

                // The previous channel has already been aborted before this point. The order of
                // checks is on-behalf-of token, then tech token, then a plain channel.
                if (_oboToken != null)
                {
                    _channel = _serviceFactory.CreateChannelWithOnBehalfOfToken(_oboToken);
                }
                else if (_techToken != null)
                {
                    _channel = _serviceFactory.CreateChannelWithIssuedToken(_techToken);
                }
                else
                {
                    _channel = _serviceFactory.CreateChannel();
                }
            }
            catch (FaultException ex)
            {
                // Each catch block logs and rethrows the original exception unchanged.
                HandleError(ex);
                throw;
            }
            catch (EndpointNotFoundException ex)
            {
                HandleError(ex);
                throw;
            }
            catch (Exception ex)
            {
                HandleError(ex);
                throw;
            }
        }

        #region IDisposable

        /// <summary>
        /// Close can throw CommunicationException or TimeoutException. In those cases, Abort tears
        /// the channel down instead, and no exception escapes Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _channel is ICommunicationObject communicationObject)
            {
                try
                {
                    communicationObject.Close();
                }
                catch (CommunicationException)
                {
                    communicationObject.Abort();
                }
                catch (TimeoutException)
                {
                    communicationObject.Abort();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// The behavior only reaches the endpoint on the next CreateChannel. That happens on first
        /// Client access or when a token is set, so behaviors added after the channel exists wait
        /// for a token change.
        /// </summary>
        public void AddBehavior(IEndpointBehavior behavior)
        {
            _behaviors.Add(behavior);
        }
    }
}
