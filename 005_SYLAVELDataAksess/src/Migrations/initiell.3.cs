using Microsoft.EntityFrameworkCore.Migrations;

namespace SYLAVEL.DataAksess.Migrations
{
    public partial class initiell : Migration
    {
    }
}
