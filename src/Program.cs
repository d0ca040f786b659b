/*
 * Entry point that starts the shared microservice host with this adapter's dependency factory.
 */
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Libs.MicroserviceChassis;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter
{
    internal class Program
    {
        public static async Task Main() => await ServiceProgram.Main(DependencyFactory.Instance);
    }
}
