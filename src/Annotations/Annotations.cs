#pragma warning disable 1591

namespace Ixrerex.Annotations
{
  using System;

  /// <summary>
  /// Specifies the details of implicitly used symbol when it is marked
  /// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, so a plain
    /// mark covers reads, writes and construction through a fixed signature, but not construction
    /// with an arbitrary signature.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>Only entity marked with attribute considered used.</summary>
    Access = 1,
    /// <summary>
    /// Indicates implicit assignment to a member.
    /// </summary>
    Assign = 2,
    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature. 
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>
    /// Indicates implicit instantiation of a type.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8,
  }

  /// <summary>
  /// Specifies what is considered to be used implicitly when marked
  /// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default refers to Itself before its declaration; enum members may do this because values are
    /// resolved at compile time.
    /// </summary>
    Default = Itself,
    /// <summary>
    /// Values are distinct bits so they can be combined, as WithMembers does with Itself and
    /// Members.
    /// </summary>
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,
    /// <summary> Entity marked with attribute and all its members are considered used. </summary>
    WithMembers = Itself | Members
  }
}
