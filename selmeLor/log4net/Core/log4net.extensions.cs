/*
 * Carries a newly created logger repository to event handlers, storing the given repository and
 * returning it unchanged through a read-only property.
 */
using System;
using log4net;
using log4net.Core;
using log4net.Repository;

namespace log4net.Core {
    public class LoggerRepositoryCreationEventArgs : EventArgs {
        private ILoggerRepository m_repository;
        public LoggerRepositoryCreationEventArgs(ILoggerRepository repository) {
            m_repository = repository;
        }
        public ILoggerRepository LoggerRepository {
            get { return m_repository; }
        }
    }
}
