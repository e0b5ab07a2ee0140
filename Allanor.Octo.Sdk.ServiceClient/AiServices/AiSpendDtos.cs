using System;
using System.Collections.Generic;

namespace Allanor.Octo.Sdk.ServiceClient.AiServices;

/// <summary>One month's spend for a tenant.</summary>
public sealed class AiSpendMonthDto
{
    /// <summary>"yyyy-MM".</summary>
    public string Month { get; set; } = string.Empty;

    /// <summary>Actual accumulated spend (EUR) from recorded calls.</summary>
    public decimal SpentEur { get; set; }

    /// <summary>In-flight reservations not yet reconciled (pre-call estimate).</summary>
    public decimal ReservedEur { get; set; }

    public long CallCount { get; set; }

    /// <summary>Moment the bucket resets.</summary>
    public DateTimeOffset ResetsAt { get; set; }
}

/// <summary>Admin spend report: a tenant's current effective cap and its rolling buckets.</summary>
public sealed class AiSpendReportDto
{
    public string TenantId { get; set; } = string.Empty;

    /// <summary>Current effective monthly cap (EUR).</summary>
    public decimal CapMonthlyEur { get; set; }

    /// <summary>"CentralKey" | "OwnKey" | "None".</summary>
    public string KeySource { get; set; } = "None";

    /// <summary>Rolling month buckets.</summary>
    public List<AiSpendMonthDto> Months { get; set; } = [];

    /// <summary>UTC timestamp of the most recent cap change, or null if never changed.</summary>
    public DateTimeOffset? CapChangedAt { get; set; }
}

/// <summary>Admin cap-update request.</summary>
public sealed class SetAiSpendCapRequestDto
{
    /// <summary>
    /// Same EUR unit as the report's CapMonthlyEur; left unset it is 0.
    /// </summary>
    public decimal CapMonthlyEur { get; set; }

    /// <summary>Key source the cap response reflects: "CentralKey" (default) or "OwnKey".</summary>
    public string KeySource { get; set; } = "CentralKey";

    /// <summary>
    /// Defaults to empty; the audit-listing record has a Reason field of the same name, the change
    /// record does not.
    /// </summary>
    public string Reason { get; set; } = string.Empty;
}

/// <summary>One cap-change audit record.</summary>
public sealed class AiSpendCapChangeDto
{
    public string TenantId { get; set; } = string.Empty;

    /// <summary>UTC moment the change was recorded.</summary>
    public DateTimeOffset ChangedAt { get; set; }

    public decimal OldCapMonthlyEur { get; set; }

    public decimal NewCapMonthlyEur { get; set; }

    /// <summary>
    /// Key sources here default to empty, while the report defaults to "None" and the request to
    /// "CentralKey", so an unset value stays distinguishable from either.
    /// </summary>
    public string OldKeySource { get; set; } = string.Empty;

    public string NewKeySource { get; set; } = string.Empty;

    public string ChangedBy { get; set; } = string.Empty;
}

/// <summary>One cap-change audit record returned by the audit-listing endpoint.</summary>
public sealed class AiSpendCapAuditDto
{
    /// <summary>UTC moment the change was recorded.</summary>
    public DateTimeOffset At { get; set; }

    /// <summary>
    /// Unlike AiSpendCapChangeDto, this record names its timestamp At, carries no TenantId and adds
    /// Reason, so mapping between the two must handle all three.
    /// </summary>
    public decimal OldCapMonthlyEur { get; set; }

    public decimal NewCapMonthlyEur { get; set; }

    public string OldKeySource { get; set; } = string.Empty;

    public string NewKeySource { get; set; } = string.Empty;

    public string ChangedBy { get; set; } = string.Empty;

    public string Reason { get; set; } = string.Empty;
}

/// <summary>CredentialsStatus projection of a single refreshed/scoped token response.</summary>
public sealed class CredentialsStatusDto
{
    /// <summary>Expiry of the access token (UTC).</summary>
    public DateTime? AccessExpiresAt { get; set; }

    /// <summary>
    /// DateTime rather than the DateTimeOffset used by the spend DTOs, so no offset is carried.
    /// </summary>
    public DateTime? RefreshExpiresAt { get; set; }

    public long Generation { get; set; }

    public string Status { get; set; } = string.Empty;
}

/// <summary>
/// Starter-cap onboarding result.
/// Outcome values are exactly "created" | "exists" | "notConfigured";
/// KeySource is exactly "CentralKey" | "OwnKey" | "None".
/// </summary>
public sealed class StarterSpendCapResultDto
{
    /// <summary>
    /// Compare Outcome against these constants rather than literals; a new instance's Outcome is
    /// empty and matches none of them.
    /// </summary>
    public const string Created = "created";
    public const string Exists = "exists";
    public const string NotConfigured = "notConfigured";

    public string TenantId { get; set; } = string.Empty;

    /// <summary>"created" | "exists" | "notConfigured".</summary>
    public string Outcome { get; set; } = string.Empty;

    /// <summary>Key source the starter description reflects; "None" when notConfigured.</summary>
    public string KeySource { get; set; } = string.Empty;

    public decimal CapMonthlyEur { get; set; }

    /// <summary>Friendly message when notConfigured; empty otherwise.</summary>
    public string? Message { get; set; } = string.Empty;
}
