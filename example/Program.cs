/*
 * Calls each EventLogHelper method once, ending with a thrown and caught exception whose returned
 * text it prints.
 */
using System;
using Util;

EventLogHelper.OutputMessage("Example started");
EventLogHelper.WriteInformationMessage("An information entry");
EventLogHelper.WriteWarningMessage("Example", "A warning entry");
EventLogHelper.WriteErrorMessage("An error entry");
try
{
    throw new InvalidOperationException("Something failed");
}
catch (Exception ex)
{
    Console.WriteLine(EventLogHelper.LogException(ex));
}
