// Types that Module1 only points at or passes along: the C++ runtime's and the module's own
// plumbing, which reading a session file never touches. Declarations only.

namespace std
{
    /// <summary>
    /// Every struct here is empty. C# gives each a size of 1, so code can hold and pass pointers to
    /// these types but never read data through them.
    /// </summary>
    internal struct _Aux_cont { }
    internal struct af { }
    internal struct ci { }
    internal struct eq { }
    internal struct er { }
    internal struct ev { }
    internal struct ex { }
    /// <summary>
    /// The std namespace is separate from System: std.exception is not System.Exception, and catch
    /// clauses never see it.
    /// </summary>
    internal struct exception { }
    internal struct fk { }
    internal struct fl { }
    internal struct fm { }
    internal struct fn { }
    internal struct fz { }
    internal struct ga { }
    internal struct gb { }
    internal struct ge { }
    internal struct gf { }
    internal struct gi { }
    internal struct gj { }
    internal struct gm { }
    internal struct gn { }
    internal struct gq { }
    internal struct gt { }
    internal struct gu { }
    internal struct hb { }
    internal struct hc { }
    internal struct hn { }
    internal struct hr { }
    internal struct hs { }
    internal struct ht { }
    internal struct hu { }
    internal struct hv { }
    internal struct hw { }
    internal struct hx { }
    internal struct hy { }
    internal struct hz { }
    internal struct ia { }
    internal struct ib { }
    internal struct ic { }
    internal struct ie { }
    internal struct ig { }
    internal struct ih { }
    internal struct ii { }
    internal struct ij { }
    internal struct ik { }
    internal struct il { }
    internal struct im { }
    internal struct io { }
    internal struct ir { }
    internal struct it { }
    internal struct iw { }
    internal struct jr { }
    internal struct ju { }
    internal struct jv { }
    internal struct jy { }
    internal struct jz { }
    internal struct kc { }
    internal struct kd { }
    internal struct kg { }
    internal struct kh { }
    internal struct kk { }
    internal struct kl { }
    internal struct ko { }
    internal struct kp { }
    internal struct ks { }
    internal struct kt { }
    internal struct kw { }
    internal struct kx { }
    internal struct la { }
    internal struct lb { }
    internal struct le { }
    internal struct lf { }
    internal struct li { }
    internal struct lj { }
    internal struct lm { }
    internal struct ln { }
    internal struct logic_error { }
    internal struct lq { }
    internal struct lr { }
    internal struct lu { }
    internal struct lv { }
    internal struct ly { }
    internal struct lz { }
    internal struct md { }
    internal struct me { }
    internal struct mh { }
    internal struct mi { }
    internal struct ml { }
    internal struct mm { }
    internal struct mp { }
    internal struct mq { }
    internal struct mu { }
    internal struct runtime_error { }
    /// <summary>
    /// The @ lets the keyword serve as a type name. std.@string is an empty struct, unrelated to
    /// System.String.
    /// </summary>
    internal struct @string { }
    internal struct wstring { }
    internal struct x { }
    internal struct y { }
    /// <summary>
    /// A nested type is a type of its own: std.gr._Node and std.gr are distinct, and pointers to
    /// one don't convert to the other without a cast.
    /// </summary>
    internal struct gr { internal struct _Node { } }
    internal struct z { internal struct aa { } }
}

namespace stdext
{
    internal struct dj { internal struct _List_position { } }
}

namespace wxtl
{
    internal struct dd { }
}

namespace d
{
    /// <summary>
    /// An enum with no members still has int as its underlying type, so any int can be cast to
    /// Progress.State.
    /// </summary>
    internal static class Progress { internal enum State { } }
    internal struct LanguageSupport { }
    /// <summary>
    /// A class rather than a struct, so unlike its neighbours it is a reference type, and no
    /// pointer to it can be taken.
    /// </summary>
    internal class ThisModule { }
}

namespace sessionFile
{
    internal struct ee { }
    internal struct ef { }
    internal struct fp { }
    internal struct fq { }
    internal struct fr { }
    internal struct fs { }
    internal struct ft { }
    internal struct fu { }
    internal struct fv { }
    internal struct fw { }
    internal struct fx { }
    internal struct fy { }
}

/// <summary>
/// Each ConstantSizeObjectPool is nested in a different outer type, so db.ConstantSizeObjectPool
/// and dc.ConstantSizeObjectPool are distinct and not interchangeable.
/// </summary>
internal struct db { internal struct ConstantSizeObjectPool { } }
internal struct dc { internal struct ConstantSizeObjectPool { } }
internal struct fo { internal struct ConstantSizeObjectPool { } }
internal struct hd { internal struct ConstantSizeObjectPool { } }
internal struct he { internal struct ConstantSizeObjectPool { } }
internal struct hf { internal struct ConstantSizeObjectPool { } }
internal struct hg { internal struct ConstantSizeObjectPool { } }
internal struct hh { internal struct ConstantSizeObjectPool { } }
internal struct hi { internal struct ConstantSizeObjectPool { } }
internal struct hj { internal struct ConstantSizeObjectPool { } }
internal struct hk { internal struct ConstantSizeObjectPool { } }
internal struct hl { internal struct ConstantSizeObjectPool { } }
internal struct hm { internal struct ConstantSizeObjectPool { } }
internal struct ok { }
internal struct ed { }
/// <summary>
/// Empty like the rest, whatever their names; nothing in this code reads their fields.
/// </summary>
internal struct HKEY__ { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct _FILETIME { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _MEMORY_BASIC_INFORMATION { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
internal struct _ldiv_t { }
/// <summary>
/// No members, so only casts produce its values; its underlying type is int.
/// </summary>
internal enum __enative_startup_state { }
