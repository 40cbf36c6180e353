// A stand-in for the DevExpress control suite, which no registry serves: src/bench_params.cs imports these namespaces and calls nothing from them.
namespace DevExpress.Utils
{
}

namespace DevExpress.XtraBars
{
}

namespace DevExpress.XtraEditors
{
}
