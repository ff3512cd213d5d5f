using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations;

/// <inheritdoc />
public partial class initiell : Migration
{
}
