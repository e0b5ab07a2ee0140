/*
 * Tests TenantFeatureDisabler.DisableEnabledAsync, which disables the features a status DTO marks
 * enabled through ITenantFeatureSwitches and returns a report of what succeeded and failed.
 * RecordingSwitches logs each call after yielding and throws a chosen exception for one feature.
 */
using Allanor.Octo.Communication.Contracts.DataTransferObjects;
using Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;
using Xunit;

public class TenantFeatureDisablerTests
{
    /// <summary>
    /// failing picks the feature whose call throws failure; null for both makes every call succeed.
    /// </summary>
    private sealed class RecordingSwitches(TenantFeatureKind? failing, Exception? failure) : ITenantFeatureSwitches
    {
        public List<TenantFeatureKind> Calls { get; } = [];

        public Task DisableAiAsync() => Disable(TenantFeatureKind.AiServices);
        public Task DisableCommunicationAsync() => Disable(TenantFeatureKind.Communication);
        public Task DisableReportingAsync() => Disable(TenantFeatureKind.Reporting);
        public Task DisableStreamDataAsync() => Disable(TenantFeatureKind.StreamData);

        private async Task Disable(TenantFeatureKind feature)
        {
            // Yielding first makes each call complete asynchronously, so the disabler must await
            // it.
            await Task.Yield();
            Calls.Add(feature);
            // The call is logged before the throw, so a failing feature still appears in Calls.
            if (feature == failing) throw failure!;
        }
    }

    /// <summary>
    /// Communication is off and the other three are on.
    /// </summary>
    private static readonly TenantFeaturesStatusDto Status = new()
    {
        StreamData = new() { TenantEnabled = true },
        Reporting = new() { TenantEnabled = true },
        Communication = new() { TenantEnabled = false },
        AiServices = new() { TenantEnabled = true },
    };

    [Fact]
    public async Task DisablesWhatIsEnabledInOrderAndRecordsAFailure()
    {
        var switches = new RecordingSwitches(TenantFeatureKind.Reporting, new InvalidOperationException("reporting is busy"));

        var report = await TenantFeatureDisabler.DisableEnabledAsync(Status, switches);

        // Calls run AiServices, Reporting, StreamData, skip the disabled Communication, and
        // continue past the Reporting failure.
        Assert.Equal([TenantFeatureKind.AiServices, TenantFeatureKind.Reporting, TenantFeatureKind.StreamData], switches.Calls);
        Assert.False(report.AllDisabled);
        Assert.Equal([TenantFeatureKind.AiServices, TenantFeatureKind.StreamData], report.Disabled);
        // A failed entry holds the feature, false, and the exception's message.
        Assert.Equal(new TenantFeatureDisableResult(TenantFeatureKind.Reporting, false, "reporting is busy"), Assert.Single(report.Failed));
    }

    [Fact]
    public async Task NothingEnabledGivesAnAllDisabledReport()
    {
        var switches = new RecordingSwitches(null, null);

        // A default DTO has no feature enabled, so no switch is called and the report counts as
        // all disabled.
        var report = await TenantFeatureDisabler.DisableEnabledAsync(new TenantFeaturesStatusDto(), switches);

        Assert.Empty(switches.Calls);
        Assert.True(report.AllDisabled);
    }

    [Fact]
    public async Task CancellationPassesThrough()
    {
        var switches = new RecordingSwitches(TenantFeatureKind.Reporting, new OperationCanceledException());

        await Assert.ThrowsAsync<OperationCanceledException>(() => TenantFeatureDisabler.DisableEnabledAsync(Status, switches));
        // Cancellation is not recorded as a failure: it propagates and StreamData is never called.
        Assert.Equal([TenantFeatureKind.AiServices, TenantFeatureKind.Reporting], switches.Calls);
    }
}
